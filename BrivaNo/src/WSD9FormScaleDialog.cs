/*
 * A dialog for entering a measured mass, a scale factor and a buoyancy factor, which shows the
 * corrected mass and can also read the mass from a connected scale. The constructor calls
 * ShowValues. ShowValues applies the theme and texts, fills the boxes from the measurement point,
 * and starts a scale read when ControlReadScaleButton finds an enabled scale. Scale reads run
 * through GetMass: progress events update the mass box while they arrive, and a completion
 * callback shows the final state or offers a reconnect. On OK, the entered mass is converted back
 * to raw counts and stored, with the factors, in the public properties and the parent's
 * ScaleFactor. The FormLoad flag is shared state that stops the ValueChanged handlers from
 * recalculating while boxes are filled by code.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;
using BrivaNo.Functions.Calibrator.Scales;
using BrivaNo.Properties;
using TelsaVan;

namespace BrivaNo
{
    public partial class WSD9FormScaleDialog : ChildRibbonForm
    {
        #region File private constants

        /// <summary>
        /// Section names passed to Localizer.GetText. HSecApplication holds texts shared by the
        /// whole application, such as the message box button names.
        /// </summary>
        private const string HSecApplication = "Application";
        private const string HKeybutMsgBoxButtonNames = "butMsgBoxButtonNames";

        /// <summary>
        /// Keys looked up in the form's own section through GetText. A key missing from the
        /// localizer's data affects only the text that Localizer.GetText returns for that control.
        /// </summary>
        private const string HSecForm = "WSD9FormScaleDialog";
        private const string HKeyFormTitle = "formTitle";
        private const string HKeygrpInput = "grpInput";
        private const string HKeylblValue = "lblValue";
        private const string HKeylblBuoyancyFactor = "lblBuoyancyFactor";
        private const string HKeygrpCorrectedMass = "grpCorrectedMass";
        private const string HKeylblValueCorrected = "lblValueCorrected";
        private const string HKeybutOK = "butOK";
        private const string HKeybutCancel = "butCancel";
        private const string HKeylblScaleFactor = "lblScaleFactor";
        private const string HKeybutReadScale = "butReadScale";
        private const string HKeybutReadScaleTTip = "butReadScaleTTip";
        private const string HKeygrpComStatus = "grpComStatus";
        private const string HKeymsgNoReplayFromScale = "msgNoReplayFromScale";
        private const string HKeymsgReadingScaleProgress = "msgReadingScaleProgress";
        private const string HKeymsgReadingScale = "msgReadingScale";
        private const string HKeymsgReadingScaleComplete = "msgReadingScaleComplete";
        private const string HKeymsgReadingScaleCompleteNotStable = "msgReadingScaleCompleteNotStable";

        /// <summary>
        /// Item id passed to Transmitter for conversions. It is used both to convert raw values
        /// into display units and, in butOK_Click, to look up the unit that converts them back, so
        /// both directions use the same item.
        /// </summary>
        private const int ITMID_BATCH_COUNTER = 90;

        #endregion File private constants

        #region Constructor

        /// <summary>
        /// The caller supplies the stored raw value via measurementPoint and the display unit text.
        /// valueDefault only seeds ValueEntered; the mass box is filled from
        /// MeasurementPoint.Value.
        /// </summary>
        public WSD9FormScaleDialog(
            TelsaVan.IWSD9Transmitter transmitter,
            TelsaVan.WSD9Localizer localizer,
            TelsaVan.WSD9Settings settings,
            IWSD9Measurement measurementPoint,
            double buoyancyFactor,
            double valueDefault,
            string unit)
        {
            // Must run before ShowValues, which writes to the designer-created controls.
            InitializeComponent();
            Transmitter = transmitter;
            Localizer = localizer;
            Settings = settings;
            MeasurementPoint = measurementPoint;
            ValueEntered = valueDefault;
            BuoyancyFactor = buoyancyFactor;
            Unit = unit;

            // All loading, including any automatic scale read, happens here before the form is
            // shown, which is why the Load handler has nothing to do.
            ShowValues();
        }

        #endregion Constructor

        #region Event Methods

        private void WSD9FormScaleDialog_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Aborting stops an ongoing scale read when the dialog closes. The callbacks below still
        /// check IsDisposed in case one arrives after closing.
        /// </summary>
        private void WSD9FormScaleDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (CurrentScale != null)
            {
                CurrentScale.Abort();
            }
        }

        #endregion Event Methods

        #region Class IMPL properties

        /// <summary>
        /// True while ShowValues fills the boxes, so the ValueChanged handlers leave
        /// inbValueCorrected as ShowValues set it.
        /// </summary>
        public bool FormLoad { get; set; }

        public TelsaVan.WSD9Localizer Localizer { get; set; }

        public TelsaVan.WSD9Settings Settings { get; set; }

        private IWSD9Measurement MeasurementPoint { get; set; }

        public double BuoyancyFactor { get; set; }

        public double ValueEntered { get; set; }

        public double ValueCorrected { get; set; }

        public string Unit { get; set; }

        private TelsaVan.IWSD9Transmitter Transmitter { get; set; }

        /// <summary>
        /// Scales and CurrentScale are cached by ControlReadScaleButton and then used by every
        /// read, progress and reconnect method.
        /// </summary>
        public WSD9Scales Scales { get; set; }

        public IWSD9Scale CurrentScale { get; set; }

        #endregion Class IMPL properties

        #region Private Methods

        private void SetLanguage()
        {
            Text = GetText(HKeyFormTitle);
            grpInput.Text = GetText(HKeygrpInput);
            lblValue.Text = GetText(HKeylblValue);
            lblBuoyancyFactor.Text = GetText(HKeylblBuoyancyFactor);
            lblSacleFactor.Text = GetText(HKeylblScaleFactor);
            grpCorrectedMass.Text = GetText(HKeygrpCorrectedMass);
            lblValueCorrected.Text = GetText(HKeylblValueCorrected);            
            butOK.Text = GetText(HKeybutOK);
            butCancel.Text = GetText(HKeybutCancel);
            grpComStatus.Text = GetText(HKeygrpComStatus);
            butReadScale.Text = GetText(HKeybutReadScale);
            butReadScale.ToolTipText = GetText(HKeybutReadScaleTTip);
        }

        private string GetText(string key)
        {
            return Localizer.GetText(HSecForm, key);
        }

        private string GetTextApp(string key)
        {
            return Localizer.GetText(HSecApplication, key);
        }

        private void ChangeTheme()
        {
            Settings.SetWindowTheme(this);

            // The culture is set from the settings before SetLanguage loads the localized texts.
            System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo(Settings.UICultureName);
            SetLanguage();
        }

        private bool ShowValues()
        {
            bool result = false;

            ChangeTheme();

            FormLoad = true;

            // With all three 32-bit parts set and scale 0, these give the largest decimal
            // magnitude. Each box's range therefore becomes decimal.MinValue to decimal.MaxValue,
            // replacing the designer limits before values are assigned.
            inbBuoyancyFactor.Minimum = new decimal(-1, -1, -1, true, 0);
            inbBuoyancyFactor.Maximum = new decimal(-1, -1, -1, false, 0);
            inbScaleFactor.Minimum = new decimal(-1, -1, -1, true, 0);
            inbScaleFactor.Maximum = new decimal(-1, -1, -1, false, 0);
            inbValue.Minimum = new decimal(-1, -1, -1, true, 0);
            inbValue.Maximum = new decimal(-1, -1, -1, false, 0);
            inbValueCorrected.Minimum = new decimal(-1, -1, -1, true, 0);
            inbValueCorrected.Maximum = new decimal(-1, -1, -1, false, 0);

            inbBuoyancyFactor.Value = (decimal)BuoyancyFactor;
            inbScaleFactor.Value = (decimal)MeasurementPoint.Parent.ScaleFactor;

            // The converted stored value is divided by (1 + buoyancy) to show the uncorrected
            // mass. For example, 10.2 with buoyancy 0.02 shows 10. The corrected box multiplies
            // back to 10.2 without applying the scale factor.
            double valueadjusted = Transmitter.ToUnit(MeasurementPoint.Value, ITMID_BATCH_COUNTER, 0) / (1 + BuoyancyFactor);
            inbValue.Value = (decimal)valueadjusted;
            inbValueCorrected.Value = (decimal)(valueadjusted * (1 + BuoyancyFactor));
            lblValueUnit.Text = Unit;
            lblValueCorrectedUnit.Text = Unit;

            // A read starts automatically only when an enabled scale is configured, so the mass
            // box is replaced by a fresh reading.
            if (ControlReadScaleButton())
            {
                ReadMassFromScale();
            }

            FormLoad = false;

            return result;
        }

        private decimal UpdateCorrectedValue()
        {
            double value = WSD9Utility.lsCDbl(inbValue.Value.ToString());
            double factor = (double)(double)inbScaleFactor.Value;

            // The corrected value is value × scale factor × (1 + buoyancy). For example, 10 ×
            // 1.001 × 1.02 = 10.2102. The buoyancy factor is the current content of
            // inbBuoyancyFactor.
            return (decimal)(value * factor * (1 + (double)inbBuoyancyFactor.Value));
        }

        /// <summary>
        /// Walks MeasurementPoint.Parent.Scales.CurrentScale, stopping at any null link, and
        /// returns whether that scale is enabled. It also shows or collapses the Read button and
        /// the status group to match.
        /// </summary>
        private bool ControlReadScaleButton()
        {
            bool result = false;

            if (MeasurementPoint != null && MeasurementPoint.Parent != null)
            {
                Scales = MeasurementPoint.Parent.Scales;
                if (Scales != null)
                {
                    CurrentScale = Scales.CurrentScale;
                    if(CurrentScale != null)
                    {
                        result = CurrentScale.Enabled;
                    }
                }                
            }

            if (result)
            {
                // Break None keeps the Read button on the same row as the unit label. When the
                // button is collapsed, Break Row ends the row after the unit instead.
                lblValueUnit.Break = C1.Win.C1InputPanel.BreakType.None;
                butReadScale.Visibility = C1.Win.C1InputPanel.Visibility.Visible;
                grpComStatus.Visibility = C1.Win.C1InputPanel.Visibility.Visible;
            }
            else
            {
                lblValueUnit.Break = C1.Win.C1InputPanel.BreakType.Row;
                butReadScale.Visibility = C1.Win.C1InputPanel.Visibility.Collapsed;
                grpComStatus.Visibility = C1.Win.C1InputPanel.Visibility.Collapsed;
            }

            return result;
        }

        /// <summary>
        /// Starts an asynchronous read and returns GetMass's result, or false when there is no
        /// enabled scale.
        /// </summary>
        private bool ReadMassFromScale()
        {
            bool result = false;

            if (CurrentScale == null || !CurrentScale.Enabled)
            {
                return result;
            }

            lblScaleInfo.Visibility = C1.Win.C1InputPanel.Visibility.Visible;
            lblScaleInfo.Text = GetText(HKeymsgReadingScale);

            // The mass box is cleared so an old value isn't taken for the new reading while
            // samples arrive.
            inbValue.ValueIsNull = true;

            ResetProgressBar();

            // Subscribed on each read. OnMassReadComplete unsubscribes, so repeated reads don't
            // stack handlers.
            CurrentScale.OnGetMassUpdate += CurrentScale_OnGetMassUpdate;
                result = CurrentScale.GetMass(OnMassReadComplete);         

            return result;
        }

        /// <summary>
        /// Runs once per sample. It shows the current scale mass converted to display units and
        /// advances the bar by one step.
        /// </summary>
        private void CurrentScale_OnGetMassUpdate(object sender, ScaleGetMassEventAgs e)
        {
            if (IsDisposed)
            {
                return;
            }

            double value = CurrentScale.Mass;

            inbValue.Value = (decimal)Transmitter.ToUnit(value, ITMID_BATCH_COUNTER, 0);


            // The fraction is samples collected divided by RepeatMax; for example, 15 of 30 gives
            // 0.5. The double casts keep it from being truncated to 0.
            string sample = string.Format(GetText(HKeymsgReadingScaleProgress), (double)e.StabiltyResults.Statistics.StatisticsY.Samples.Count / (double)CurrentScale.RepeatMax);
            lblScaleInfo.Text = sample;

            pbarReadProgress.Visibility = C1.Win.C1InputPanel.Visibility.Visible;
            pbarReadProgress.PerformStep();
        }

        /// <summary>
        /// Completion callback passed to GetMass. On an Ok state it shows the stable value and a
        /// message for the stability result. Otherwise it asks whether to reconnect.
        /// </summary>
        private void OnMassReadComplete(object sender, ScaleGetMassEventAgs e)
        {
            if (IsDisposed)
            {
                return;
            }


            // Detached first so no further progress updates change the box after the final value
            // is written.
            CurrentScale.OnGetMassUpdate -= CurrentScale_OnGetMassUpdate;

            double value;
            if (e.State == ScaleComStateEnum.Ok)
            {
                value = e.StabiltyResults.Value;
                inbValue.Value = (decimal)Transmitter.ToUnit(value, ITMID_BATCH_COUNTER, 0);
                switch (e.StabiltyResults.State)
                {
                    case ScaleStabilityStateEnum.Executing:
                        lblScaleInfo.Visibility = C1.Win.C1InputPanel.Visibility.Visible;
                        pbarReadProgress.Visibility = C1.Win.C1InputPanel.Visibility.Visible;
                        lblScaleInfo.Text = GetText(HKeymsgReadingScale);
                        break;
                    case ScaleStabilityStateEnum.Ok:
                        lblScaleInfo.Visibility = C1.Win.C1InputPanel.Visibility.Visible;
                        pbarReadProgress.Visibility = C1.Win.C1InputPanel.Visibility.Hidden;
                        lblScaleInfo.Text = GetText(HKeymsgReadingScaleComplete);                        
                        break;
                    case ScaleStabilityStateEnum.OkButNotStable:
                        lblScaleInfo.Visibility = C1.Win.C1InputPanel.Visibility.Visible;
                        pbarReadProgress.Visibility = C1.Win.C1InputPanel.Visibility.Hidden;
                        // The message gets the spread of the readings and the scale's mass unit
                        // name as format arguments.
                        lblScaleInfo.Text = string.Format(GetText(HKeymsgReadingScaleCompleteNotStable), e.StabiltyResults.Range, CurrentScale.GetMassUnitName());
                        break;
                    default:
                        lblScaleInfo.Visibility = C1.Win.C1InputPanel.Visibility.Hidden;
                        pbarReadProgress.Visibility = C1.Win.C1InputPanel.Visibility.Hidden;
                        break;
                }           
            }
            else
            {
                // If the user answers Yes and the connection dialog returns OK, ReadMassFromScale
                // starts a new read, which subscribes to updates again.
                SolsaVio.HtmlMessageBox msg = new SolsaVio.HtmlMessageBox(GetTextApp(HKeybutMsgBoxButtonNames));
                string txt = string.Format(GetText(HKeymsgNoReplayFromScale), CurrentScale.Name, CurrentScale.GetComSettings(false));
                DialogResult res = msg.Show(this, txt, System.Windows.Forms.Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
                if (res == System.Windows.Forms.DialogResult.Yes)
                {
                    if (ShowAutoConnectForm())
                        ReadMassFromScale();
                }
                msg.Close();
                lblScaleInfo.Text = string.Empty;
            }
        }

        /// <summary>
        /// Offers the serial ports sorted by name, plus a fixed list of baud rates, to the
        /// connection dialog. It returns true only when that dialog ends with OK.
        /// </summary>
        private bool ShowAutoConnectForm()
        {
            bool result = false;

            List<string> ports = SerialPort.GetPortNames().OrderBy(comPort => comPort).ToList();
            List<int> bauds = new List<int>() { 1200, 2400, 4800, 9600, 19200, 38400 };

            Form connectionDialog = new WSD9ScaleConnectForm(CurrentScale, Localizer, Settings, ports, bauds);
            if (connectionDialog.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                result = true;
            connectionDialog.Close();

            return result;
        }

        private void ResetProgressBar()
        {
            pbarReadProgress.Minimum = 0;
            pbarReadProgress.Maximum = 100;
            pbarReadProgress.Value = 0;
            // The step is set so that about RepeatMax PerformStep calls, one per progress update,
            // fill the 0 to 100 range.
            pbarReadProgress.Step = pbarReadProgress.Maximum / CurrentScale.RepeatMax;
        }

        #endregion Private Methods

        #region Koponent event handler

        /// <summary>
        /// Each of the three input boxes recomputes the corrected mass through
        /// UpdateCorrectedValue, except while FormLoad is set.
        /// </summary>
        private void inbValue_ValueChanged(object sender, EventArgs e)
        {
            if (FormLoad)
            {
                return;
            }

            inbValueCorrected.Value = UpdateCorrectedValue();
        }

        private void inbScaleFactor_ValueChanged(object sender, EventArgs e)
        {
            if (FormLoad)
            {
                return;
            }

            inbValueCorrected.Value = UpdateCorrectedValue();
        }

        private void inbBuoyancyFactor_ValueChanged(object sender, EventArgs e)
        {
            if (FormLoad)
            {
                return;
            }

            inbValueCorrected.Value = UpdateCorrectedValue();
        }
        /// <summary>
        /// Converts the displayed mass back to raw counts with the batch counter item's first
        /// variable. For example, slope 0.01 and offset 0 turn 10 into 1000. When the slope is 0,
        /// the displayed value is kept unchanged.
        /// </summary>
        private void butOK_Click(object sender, EventArgs e)
        {
            WSD9Item item = Transmitter.Items.GetItem(ITMID_BATCH_COUNTER);
            WSD9Unit unit = Transmitter.GetUnit(item, item.Variables[0]);

            double valueCounts = WSD9Utility.lsCDbl(inbValue.Value.ToString());
            if(unit.Slope != 0)
                valueCounts = (valueCounts - unit.Offset) / unit.Slope;

            ValueEntered = valueCounts;
            BuoyancyFactor = WSD9Utility.lsCDbl(inbBuoyancyFactor.Value.ToString());
            // The scale factor is written to the shared parent only on OK, so Cancel leaves it
            // unchanged.
            MeasurementPoint.Parent.ScaleFactor = WSD9Utility.lsCDbl(inbScaleFactor.Value.ToString());
            // ValueCorrected is computed from counts, not from the displayed mass: for example,
            // 1000 × 1.001 × 1.02 = 1021.02.
            ValueCorrected = ValueEntered * MeasurementPoint.Parent.ScaleFactor * (1 + BuoyancyFactor);

            // Setting DialogResult closes the modal dialog and hands the result to the caller.
            DialogResult = DialogResult.OK;
        }

        private void butCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        #endregion Koponent event handler

        /// <summary>
        /// Manual retry of the same read path used at load. It does nothing when no enabled scale
        /// is cached.
        /// </summary>
        private void butReadScale_Click(object sender, EventArgs e)
        {
            ReadMassFromScale();
        }
    }
}
