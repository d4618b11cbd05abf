/*
 * Shows a small dialog in which the user picks one of three calibration kinds from a combo box and
 * hands the choice back through CalibrationType. The constructor stores the localizer and
 * settings, then ShowCalibrationTypes applies theme and culture, localizes the captions and fills
 * the list with options whose Tag holds the matching MeasurementTypeEnum value. Pressing OK runs
 * Save, which reads the selected option's Tag into CalibrationType, then sets DialogResult to OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

using TelsaVan;

namespace BrivaNo
{
    public class WSD9FormCalibrationType : TelsaVan.ChildRibbonForm
    {
        #region constants

        /// <summary>
        /// Option captions are looked up in this section rather than in HSecForm, through the
        /// HKeympName keys below.
        /// </summary>
        const string HSecEditMeasurement = "WSD9FormEditMeasurement"; // shared with WSD9FormEditMeasurement form
        const string HKeympNameZeroCal = "mpNameZeroCal"; // shared with WSD9FormEditMeasurement form
        const string HKeympNameBatchCal = "mpNameBatchCal"; // shared with WSD9FormEditMeasurement form
        const string HKeympNameBatchUntilFlow = "mpNameBatchUntilFlow"; // shared with WSD9FormEditMeasurement form
        const string HKeympNameMasterTurbineCalibration = "mpNameMasterTurbineCalibration"; // shared with WSD9FormEditMeasurement form

        const string HSecForm = "WSD9FormCalibrationType";

        const string HKeyformTitle = "formTitle";
        const string HKeylblInfo = "lblInfo";
        const string HKeybutOK = "butOK";
        const string HKeybutCancel = "butCancel";
        #endregion

        private System.ComponentModel.IContainer components = null;
        private C1.Win.C1Sizer.C1Sizer sizerMisc;
        private C1.Win.C1InputPanel.C1InputPanel ipanGeneral;
        private C1.Win.C1InputPanel.InputLabel lblInfo;
        private C1.Win.C1InputPanel.InputComboBox cmbCalTypes;
        private C1.Win.C1Input.C1Button butCancel;
        private C1.Win.C1Input.C1Button butOK;
        private C1.Win.C1InputPanel.InputImage imgInfo;

        /// <summary>
        /// Localizer and Settings must be assigned before ShowCalibrationTypes runs, because it
        /// calls ChangeTheme, which uses Settings, and GetText, which uses Localizer;
        /// InitializeComponent must come first so that cmbCalTypes exists to be filled.
        /// </summary>
        public WSD9FormCalibrationType(TelsaVan.WSD9Localizer localizer, TelsaVan.WSD9Settings settings)
        {
            InitializeComponent();

            Localizer = localizer;
            Settings = settings;

            ShowCalibrationTypes();
        }

        #region Private helpers

        /// <summary>
        /// Writes localized captions from HSecForm into the title, label and buttons; the combo
        /// entries get their captions separately when ShowCalibrationTypes builds them.
        /// </summary>
        private void SetLanguage()
        {
            // form title
            this.Text = GetText(HKeyformTitle);

            // buttons
            this.butOK.Text = GetText(HKeybutOK);
            this.butCancel.Text = GetText(HKeybutCancel);

            // this
            this.Text = GetText(HKeyformTitle);

            // labels
            lblInfo.Text = GetText(HKeylblInfo);

            // buttons
            this.butOK.Text = GetText(HKeybutOK);
            this.butCancel.Text = GetText(HKeybutCancel);
        }

        private string GetText(string key)
        {
            return Localizer.GetText(HSecForm, key);
        }

        private string GetText(string section, string key)
        {            
            return Localizer.GetText(section, key);
        }

        private void ChangeTheme()
        {
            Settings.SetWindowTheme(this);
            // Only the thread's CurrentCulture is replaced, using the name in
            // Settings.UICultureName; CurrentUICulture is not touched.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(Settings.UICultureName);
            this.SetLanguage();
        }

        private void ShowCalibrationTypes()
        {
            // Call from constructor, because here we know the CurrentUICulture
            ChangeTheme();

            // add types
            cmbCalTypes.Items.Clear();
            // Each option carries its MeasurementTypeEnum value in Tag, which Save casts back, so
            // the caption text can change without affecting the result.
            C1.Win.C1InputPanel.InputOption optionBatch = new C1.Win.C1InputPanel.InputOption(GetText(HSecEditMeasurement, HKeympNameBatchCal));
            C1.Win.C1InputPanel.InputOption optionSelected = null;
            optionBatch.Tag = WSD9FormNewCalibration.MeasurementTypeEnum.Batch;
            cmbCalTypes.Items.Add(optionBatch); optionBatch = null;

            var optionBatchUntilFlow = new C1.Win.C1InputPanel.InputOption(GetText(HSecEditMeasurement, HKeympNameBatchUntilFlow));
            optionBatchUntilFlow.Tag = WSD9FormNewCalibration.MeasurementTypeEnum.BatchUntilFlow;
            cmbCalTypes.Items.Add(optionBatchUntilFlow);
            // BatchUntilFlow is kept and selected at the end, so the dialog opens with the second
            // entry chosen even though Batch is listed first.
            optionSelected = optionBatchUntilFlow; optionBatchUntilFlow = null;

            var optionMasterTurbine = new C1.Win.C1InputPanel.InputOption(GetText(HSecEditMeasurement, HKeympNameMasterTurbineCalibration));
            optionMasterTurbine.Tag = WSD9FormNewCalibration.MeasurementTypeEnum.MasterTurbine;
            cmbCalTypes.Items.Add(optionMasterTurbine);

            cmbCalTypes.SelectedItem = optionSelected;
        }

        /// <summary>
        /// Returns true after copying the selected option's Tag into CalibrationType; with no
        /// selection it sets Unkown and returns false. Example: with the third entry selected,
        /// CalibrationType becomes MasterTurbine.
        /// </summary>
        private bool Save()
        {
            bool ret = false;

            C1.Win.C1InputPanel.InputOption optionSelected = cmbCalTypes.SelectedItem as C1.Win.C1InputPanel.InputOption;

            if (optionSelected == null)
            {
                this.CalibrationType = WSD9FormNewCalibration.MeasurementTypeEnum.Unkown;
            }
            else
            {
                this.CalibrationType = (WSD9FormNewCalibration.MeasurementTypeEnum)optionSelected.Tag;
                ret = true;
            }

            return ret;
        }

        #endregion

        #region Properties

        public WSD9Localizer Localizer { get; set; }

        public WSD9Settings Settings { get; set; }

        public WSD9FormNewCalibration.MeasurementTypeEnum CalibrationType { get; set; }

        #endregion

        #region control events

        private void butOK_Click(object sender, EventArgs e)
        {
            Save();
            // DialogResult becomes OK whatever Save returns, so a caller that gets OK still has to
            // read CalibrationType, which is Unkown when nothing was selected.
            this.DialogResult = DialogResult.OK;
        }

        #endregion

        #region Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// butCancel carries DialogResult.Cancel and is the CancelButton, so Cancel or Escape
        /// closes without calling Save; butOK is the AcceptButton, so Enter runs butOK_Click.
        /// </summary>
        private void InitializeComponent()
        {
            this.sizerMisc = new C1.Win.C1Sizer.C1Sizer();
            this.ipanGeneral = new C1.Win.C1InputPanel.C1InputPanel();
            this.imgInfo = new C1.Win.C1InputPanel.InputImage();
            this.lblInfo = new C1.Win.C1InputPanel.InputLabel();
            this.cmbCalTypes = new C1.Win.C1InputPanel.InputComboBox();
            this.butCancel = new C1.Win.C1Input.C1Button();
            this.butOK = new C1.Win.C1Input.C1Button();
            ((System.ComponentModel.ISupportInitialize)(this.sizerMisc)).BeginInit();
            this.sizerMisc.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ipanGeneral)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.butCancel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.butOK)).BeginInit();
            this.SuspendLayout();
            // 
            // sizerMisc
            // 
            this.sizerMisc.Controls.Add(this.ipanGeneral);
            this.sizerMisc.Controls.Add(this.butCancel);
            this.sizerMisc.Controls.Add(this.butOK);
            this.sizerMisc.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sizerMisc.GridDefinition = "71.09375:False:False;19.53125:False:True;\t57.8680203045685:False:False;19.0355329949239:False:True;19.0355329949239:False:True;";
            this.sizerMisc.Location = new System.Drawing.Point(0, 0);
            this.sizerMisc.Name = "sizerMisc";
            this.sizerMisc.Size = new System.Drawing.Size(394, 128);
            this.sizerMisc.TabIndex = 2;
            this.sizerMisc.Text = "c1Sizer1";
            // 
            // ipanGeneral
            // 
            this.ipanGeneral.AutoSizeElement = C1.Framework.AutoSizeElement.Both;
            this.ipanGeneral.CapturedElement = null;
            this.ipanGeneral.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.ipanGeneral.Items.Add(this.imgInfo);
            this.ipanGeneral.Items.Add(this.lblInfo);
            this.ipanGeneral.Items.Add(this.cmbCalTypes);
            this.ipanGeneral.Location = new System.Drawing.Point(4, 4);
            this.ipanGeneral.Name = "ipanGeneral";
            this.ipanGeneral.Size = new System.Drawing.Size(386, 91);
            this.ipanGeneral.TabIndex = 15;
            this.ipanGeneral.VisualStyle = C1.Win.C1InputPanel.VisualStyle.Custom;
            // 
            // imgInfo
            // 
            this.imgInfo.Break = C1.Win.C1InputPanel.BreakType.None;
            this.imgInfo.Image = global::BrivaNo.Properties.Resources.Info_48x48;
            this.imgInfo.Name = "imgInfo";
            // 
            // lblInfo
            // 
            this.lblInfo.AutoEllipsis = false;
            this.lblInfo.Break = C1.Win.C1InputPanel.BreakType.Row;
            this.lblInfo.ElementHeight = 48;
            this.lblInfo.Height = 48;
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Text = "Meter Calibration Designer needs to know what kind of calibration you want to use during this calibration. Please select a calibration form the list below.";
            this.lblInfo.VerticalAlign = C1.Win.C1InputPanel.InputContentAlignment.Center;
            this.lblInfo.Width = 306;
            // 
            // cmbCalTypes
            // 
            this.cmbCalTypes.Name = "cmbCalTypes";
            this.cmbCalTypes.Width = 364;
            // 
            // butCancel
            // 
            this.butCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.butCancel.Location = new System.Drawing.Point(315, 99);
            this.butCancel.Name = "butCancel";
            this.butCancel.Size = new System.Drawing.Size(75, 25);
            this.butCancel.TabIndex = 14;
            this.butCancel.Text = "Cancel";
            this.butCancel.UseVisualStyleBackColor = true;
            // 
            // butOK
            // 
            this.butOK.Location = new System.Drawing.Point(236, 99);
            this.butOK.Name = "butOK";
            this.butOK.Size = new System.Drawing.Size(75, 25);
            this.butOK.TabIndex = 13;
            this.butOK.Text = "OK";
            this.butOK.UseVisualStyleBackColor = true;
            this.butOK.Click += new System.EventHandler(this.butOK_Click);
            // 
            // WSD9FormCalibrationType
            // 
            this.AcceptButton = this.butOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundColor = System.Drawing.Color.FromArgb(246, 246, 246);
            this.CancelButton = this.butCancel;
            this.ClientSize = new System.Drawing.Size(394, 128);
            this.Controls.Add(this.sizerMisc);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Name = "WSD9FormCalibrationType";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "WSD9FormCalibrationType";
            this.VisualStyleHolder = C1.Win.C1Ribbon.VisualStyle.Custom;
            ((System.ComponentModel.ISupportInitialize)(this.sizerMisc)).EndInit();
            this.sizerMisc.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ipanGeneral)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.butCancel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.butOK)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
