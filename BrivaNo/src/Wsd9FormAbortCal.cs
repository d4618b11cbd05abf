/*
 * Shows a progress dialog that starts stopping a batch calibration on a transmitter as soon as it
 * is constructed. StartAbort resets communication, optionally writes zero to PID enable, PID
 * setpoint and up to three alternate-current items, and then writes 1 to the stop-batch item. All
 * writes are asynchronous; the PID and alternate-current callbacks do nothing, so only the
 * stop-batch write decides the outcome. A failed stop-batch write is retried, and a successful one
 * is followed by a status read whose batch bit decides success. The result is shown by swapping
 * the image, label and button caption, and IsStopped picks the dialog result when the button is
 * pressed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1Input;
using C1.Win.C1Ribbon;
using C1.Win.C1Sizer;
using WSD9DMXDisplay;
using TelsaVan;
using C1.Win.C1InputPanel;

namespace BrivaNo
{
    public partial class WSD9FormAbortCal : ChildRibbonForm
    {
        #region Consts
        /// <summary>
        /// Localizer section and keys used for the dialog's texts.
        /// </summary>
        private const String HSecForm = "AbortDialog";
        private const String HKeyFormTitle = "FormTitle";
        private const String HKeylblInfo = "lblInfo";
        private const String HKeybutCancel = "butCancel";
        private const String HKeylblInfoSuccess = "lblInfoSuccess";
        private const String HKeylblInfoError = "lblInfoError";
        private const String HKeybutOK = "butOK";
        /// <summary>
        /// Retries after the first failed stop-batch write, so at most six writes are sent before
        /// the error is shown.
        /// </summary>
        private const Int32 REPEAT_COUNT = 5;
        private const Int32 ITMID_STATUS = 11;
        /// <summary>
        /// Bit 4 of the status value; when it is clear, the batch is treated as stopped.
        /// </summary>
        private const Int32 MASK_BATCH = 0x10;       // 0000 0000 0001 0000
        private const Int32 ITMID_STOP_BATCH = 92;
        private const int ITMID_PIDSETPOINT = 151;
        private const int ITMID_PIDENABLED = 150;
        #endregion

        #region Constructors
        /// <summary>
        /// The alternate-current items may be null; those that are null are skipped.
        /// </summary>
        public WSD9FormAbortCal(WSD9Localizer localizer, WSD9Settings settings, IWSD9Transmitter transmitter, Boolean stopPID, 
            WSD9Item enAltCurrent1, WSD9Item enAltCurrent2, WSD9Item enAltCurrent3)
        {
            InitializeComponent();

            Localizer = localizer;
            Settings = settings;
            Transmitter = transmitter;
            StopPID = stopPID;
            itmEnAltCurrent1 = enAltCurrent1;
            itmEnAltCurrent2 = enAltCurrent2;
            itmEnAltCurrent3 = enAltCurrent3;
            RepeatCount = REPEAT_COUNT;
            // Items are looked up before StartAbort because it writes to them at once.
            itmTxmStatus = Transmitter.Items.GetItem(ITMID_STATUS);
            itmStopBatchCalibration = Transmitter.Items.GetItem(ITMID_STOP_BATCH);
            itmPIDSetpoint = Transmitter.Items.GetItem(ITMID_PIDSETPOINT);
            itmPIDEnable = Transmitter.Items.GetItem(ITMID_PIDENABLED);

            // The abort begins before the form is shown or loaded, so callbacks can arrive while
            // the dialog is still opening.
            StartAbort();
        }
        #endregion

        #region Events

        private void WSD9FormAbortCal_Load(object sender, EventArgs e)
        {
            // Applies the window theme and then the localized texts.
            ChangeTheme();
        }

        private void WSD9FormAbortCal_FormClosed(object sender, FormClosedEventArgs e)
        {

        }

        private void WSD9FormAbortCal_FormClosing(object sender, FormClosingEventArgs e)
        {

        }
        #endregion

        #region Language
        private void SetLanguage()
        {
            Text = GetText(HKeyFormTitle);
            lblInfo.Text = GetText(HKeylblInfo);
            butCancel.Text = GetText(HKeybutCancel);
        }
        private String GetText(String key)
        {
            return Localizer.GetText(HSecForm, key);
        }
        #endregion

        #region Helpers

        private void ChangeTheme()
        {
            Settings.SetWindowTheme(this);
            SetLanguage();
        }

        /// <summary>
        /// The button stays disabled until a final success or error result is shown, so the user
        /// cannot close the dialog mid-abort.
        /// </summary>
        public void StartAbort()
        {
            IsStopped = false;
            butCancel.Enabled = false;

            // Reset Comm
            Transmitter.ComServer.Reset();

            // If stop PID
            if (StopPID)
            {   // Disable Current
                // Writes are queued in this order with the stop-batch write last.
                itmPIDEnable.BaseValue = 0;
                Transmitter.WriteTxm(itmPIDEnable, onWritePIDEnableComplete);
                // Set Current Setpoint to 0
                itmPIDSetpoint.BaseValue = 0;
                Transmitter.WriteTxm(itmPIDSetpoint, onWritePIDSetpointComplete);
                // Set Alternate Current 1-3 to 0
                if (itmEnAltCurrent1 != null)
                {
                    itmEnAltCurrent1.BaseValue = 0;
                    Transmitter.WriteTxm(itmEnAltCurrent1, onWriteEnAltCurrentComplete);
                }
                if (itmEnAltCurrent2 != null)
                {
                    itmEnAltCurrent2.BaseValue = 0;
                    Transmitter.WriteTxm(itmEnAltCurrent2, onWriteEnAltCurrentComplete);
                }
                if (itmEnAltCurrent3 != null)
                {
                    itmEnAltCurrent3.BaseValue = 0;
                    Transmitter.WriteTxm(itmEnAltCurrent3, onWriteEnAltCurrentComplete);
                }
            }

            // Write Stop Batch
            itmStopBatchCalibration.BaseValue = 1;
            Transmitter.WriteTxm(itmStopBatchCalibration, onStopBatchComplete);
        }

        void onWriteEnAltCurrentComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
        }

        void onWritePIDSetpointComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
        }

        void onWritePIDEnableComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
        }

        /// <summary>
        /// Handles each stop-batch write result; a success leads to a status read, and a failure
        /// either retries or ends in the error state.
        /// </summary>
        void onStopBatchComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            // Save communication result
            ComEventArguments = e;

            // Process
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {   // Read Txm Status
                Transmitter.ReadTxm(itmTxmStatus, onReadStatusComplete);

            }
            else
            {   // Error
                // Reduce Repeat Count
                if (RepeatCount > 0)
                {
                    // Each retry advances the progress bar one step. Example: three failures then
                    // a success leave RepeatCount at 2 and lead to the status read.
                    pbarState.PerformStep();
                    Refresh();

                    // Write Stop Batch again
                    RepeatCount--;
                    Transmitter.WriteTxm(itmStopBatchCalibration, onStopBatchComplete);
                }
                else
                {   // COM Error
                    // Retries are used up; IsStopped stays false, so pressing the button yields
                    // Cancel.
                    picAbort.Image = Properties.Resources.Error_48x48;
                    butCancel.Text = GetText(HKeybutOK);
                    lblInfo.Text = GetText(HKeylblInfoError);
                    butCancel.Enabled = true;
                    pbarState.Value = 100;
                    Refresh();
                }
            }
        }

        /// <summary>
        /// Example: status 0x13 gives 0x13 &amp; 0x10 = 0x10, so the batch is still running and the
        /// error is shown; status 0x03 gives 0, which counts as success.
        /// </summary>
        void onReadStatusComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            // Process
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok && e.Entry.Item.BaseValue != null)
            {   
                // Check Batch is enabled
                if ((WSD9Utility.lsCInt(e.Entry.Item.BaseValue.ToString()) & MASK_BATCH) == 0)
                {   // Batch is disable, success
                    IsStopped = true;
                    picAbort.Image = Properties.Resources.OK_48x48;
                    butCancel.Text = GetText(HKeybutOK);
                    lblInfo.Text = GetText(HKeylblInfoSuccess);
                    butCancel.Enabled = true;
                    pbarState.Value = 100;
                    Refresh();
                }
            }
            // Reached when the read failed, the value was null, or the batch bit is still set.
            if (!IsStopped) {
                // Either Batch is enabled or COM error
                picAbort.Image = Properties.Resources.Error_48x48;
                butCancel.Text = GetText(HKeybutOK);
                lblInfo.Text = GetText(HKeylblInfoError);
                butCancel.Enabled = true;
                pbarState.Value = 100;
                Refresh();
            }
        }
        #endregion

        #region Properties
        public WSD9Localizer Localizer { get; set; }
        public WSD9Settings Settings { get; set; }
        public IWSD9Transmitter Transmitter { get; set; }
        private WSD9Item itmStopBatchCalibration { get; set; }
        public WSD9Item itmTxmStatus { get; set; }
        /// <summary>
        /// Remaining retries, counted down by the stop-batch callback.
        /// </summary>
        public Int32 RepeatCount { get; set; }
        public Boolean IsStopped { get; set; }
        public WSD9AsyncCom.WSD9AsyncCommEventArgs ComEventArguments { get; set; }
        public Boolean StopPID { get; set; }
        public WSD9Item itmPIDSetpoint { get; set; }
        public WSD9Item itmPIDEnable { get; set; }
        public WSD9Item itmEnAltCurrent1 { get; set; }
        public WSD9Item itmEnAltCurrent2 { get; set; }
        public WSD9Item itmEnAltCurrent3 { get; set; }
        #endregion

        /// <summary>
        /// The one button closes the dialog with OK after a confirmed stop and with Cancel
        /// otherwise, so the caller can tell the two apart.
        /// </summary>
        private void butCancel_Click(object sender, EventArgs e)
        {   // Success
            if (IsStopped)
                DialogResult = DialogResult.OK;
            else
            {   // OK - Error
                DialogResult = DialogResult.Cancel;
            }
        }
    }
}
