namespace BrivaNo.Functions.Calibrator
{
    partial class WSD9FormVolumeDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.sizerMisc = new C1.Win.C1Sizer.C1Sizer();
            this.ipanGeneral = new C1.Win.C1InputPanel.C1InputPanel();
            this.grpInput = new C1.Win.C1InputPanel.InputGroupHeader();
            this.lblVolume = new C1.Win.C1InputPanel.InputLabel();
            this.inbVolume = new C1.Win.C1InputPanel.InputNumericBox();
            this.cmbVolumeUnits = new C1.Win.C1InputPanel.InputComboBox();
            this.grpCalculatedMass = new C1.Win.C1InputPanel.InputGroupHeader();
            this.lblTemperature = new C1.Win.C1InputPanel.InputLabel();
            this.inbTemperature = new C1.Win.C1InputPanel.InputNumericBox();
            this.lblTemperatureUnit = new C1.Win.C1InputPanel.InputLabel();
            this.lblDensity = new C1.Win.C1InputPanel.InputLabel();
            this.inbDensity = new C1.Win.C1InputPanel.InputNumericBox();
            this.lblDensityUnit = new C1.Win.C1InputPanel.InputLabel();
            this.lblCalculatedMass = new C1.Win.C1InputPanel.InputLabel();
            this.inbCalculatedMass = new C1.Win.C1InputPanel.InputNumericBox();
            this.lblCalculatedMassUnit = new C1.Win.C1InputPanel.InputLabel();
            this.lblDensityOffset = new C1.Win.C1InputPanel.InputLabel();
            this.inbDensityOffset = new C1.Win.C1InputPanel.InputNumericBox();
            this.lblDensityOffsetUnit = new C1.Win.C1InputPanel.InputLabel();
            this.lblCalibrationLab = new C1.Win.C1InputPanel.InputLabel();
            this.txtCalibrationLab = new C1.Win.C1InputPanel.InputTextBox();
            this.butSelectLab = new C1.Win.C1InputPanel.InputButton();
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
            this.sizerMisc.GridDefinition = "85.140562248996:False:False;10.0401606425703:False:True;\t29.5566502463054:False:True;28.5714285714286:False:False;18.4729064039409:False:True;18.4729064039409:False:True;";
            this.sizerMisc.Location = new System.Drawing.Point(0, 0);
            this.sizerMisc.Name = "sizerMisc";
            this.sizerMisc.Size = new System.Drawing.Size(406, 249);
            this.sizerMisc.TabIndex = 2;
            this.sizerMisc.Text = "c1Sizer1";
            // 
            // ipanGeneral
            // 
            this.ipanGeneral.AutoSizeElement = C1.Framework.AutoSizeElement.Both;
            this.ipanGeneral.CapturedElement = null;
            this.ipanGeneral.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.ipanGeneral.Items.Add(this.grpInput);
            this.ipanGeneral.Items.Add(this.lblVolume);
            this.ipanGeneral.Items.Add(this.inbVolume);
            this.ipanGeneral.Items.Add(this.cmbVolumeUnits);
            this.ipanGeneral.Items.Add(this.grpCalculatedMass);
            this.ipanGeneral.Items.Add(this.lblTemperature);
            this.ipanGeneral.Items.Add(this.inbTemperature);
            this.ipanGeneral.Items.Add(this.lblTemperatureUnit);
            this.ipanGeneral.Items.Add(this.lblDensity);
            this.ipanGeneral.Items.Add(this.inbDensity);
            this.ipanGeneral.Items.Add(this.lblDensityUnit);
            this.ipanGeneral.Items.Add(this.lblCalculatedMass);
            this.ipanGeneral.Items.Add(this.inbCalculatedMass);
            this.ipanGeneral.Items.Add(this.lblCalculatedMassUnit);
            this.ipanGeneral.Items.Add(this.lblDensityOffset);
            this.ipanGeneral.Items.Add(this.inbDensityOffset);
            this.ipanGeneral.Items.Add(this.lblDensityOffsetUnit);
            this.ipanGeneral.Items.Add(this.lblCalibrationLab);
            this.ipanGeneral.Items.Add(this.txtCalibrationLab);
            this.ipanGeneral.Items.Add(this.butSelectLab);
            this.ipanGeneral.Location = new System.Drawing.Point(4, 4);
            this.ipanGeneral.Name = "ipanGeneral";
            this.ipanGeneral.Size = new System.Drawing.Size(398, 212);
            this.ipanGeneral.TabIndex = 13;
            this.ipanGeneral.VisualStyle = C1.Win.C1InputPanel.VisualStyle.Custom;
            // 
            // grpInput
            // 
            this.grpInput.Collapsible = true;
            this.grpInput.Name = "grpInput";
            this.grpInput.Text = "Input measured volume";
            // 
            // lblVolume
            // 
            this.lblVolume.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.lblVolume.Name = "lblVolume";
            this.lblVolume.Text = "Measured volume:";
            this.lblVolume.Width = 150;
            // 
            // inbVolume
            // 
            this.inbVolume.Break = C1.Win.C1InputPanel.BreakType.None;
            this.inbVolume.Maximum = new decimal(new int[] {
            -1530494976,
            232830,
            0,
            0});
            this.inbVolume.Name = "inbVolume";
            this.inbVolume.ShowSpinButtons = false;
            this.inbVolume.Width = 120;
            this.inbVolume.ValueChanged += new System.EventHandler(this.inbVolume_ValueChanged);
            // 
            // cmbVolumeUnits
            // 
            this.cmbVolumeUnits.Break = C1.Win.C1InputPanel.BreakType.None;
            this.cmbVolumeUnits.Name = "cmbVolumeUnits";
            this.cmbVolumeUnits.ChangeCommitted += new System.EventHandler(this.cmbVolumeUnits_ChangeCommitted);
            // 
            // grpCalculatedMass
            // 
            this.grpCalculatedMass.Collapsible = true;
            this.grpCalculatedMass.Name = "grpCalculatedMass";
            this.grpCalculatedMass.Text = "Caluclated mass";
            // 
            // lblTemperature
            // 
            this.lblTemperature.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.lblTemperature.Name = "lblTemperature";
            this.lblTemperature.Text = "Average temperature:";
            this.lblTemperature.Width = 150;
            // 
            // inbTemperature
            // 
            this.inbTemperature.Break = C1.Win.C1InputPanel.BreakType.None;
            this.inbTemperature.Maximum = new decimal(new int[] {
            -1530494976,
            232830,
            0,
            0});
            this.inbTemperature.Name = "inbTemperature";
            this.inbTemperature.ReadOnly = true;
            this.inbTemperature.ShowSpinButtons = false;
            this.inbTemperature.Width = 120;
            // 
            // lblTemperatureUnit
            // 
            this.lblTemperatureUnit.Break = C1.Win.C1InputPanel.BreakType.Row;
            this.lblTemperatureUnit.Name = "lblTemperatureUnit";
            this.lblTemperatureUnit.Text = "°C";
            // 
            // lblDensity
            // 
            this.lblDensity.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.lblDensity.Name = "lblDensity";
            this.lblDensity.Text = "Density:";
            this.lblDensity.Width = 150;
            // 
            // inbDensity
            // 
            this.inbDensity.Break = C1.Win.C1InputPanel.BreakType.None;
            this.inbDensity.Maximum = new decimal(new int[] {
            -1530494976,
            232830,
            0,
            0});
            this.inbDensity.Name = "inbDensity";
            this.inbDensity.ShowSpinButtons = false;
            this.inbDensity.Width = 120;
            this.inbDensity.ValueChanged += new System.EventHandler(this.inbDensity_ValueChanged);
            // 
            // lblDensityUnit
            // 
            this.lblDensityUnit.Break = C1.Win.C1InputPanel.BreakType.Row;
            this.lblDensityUnit.Name = "lblDensityUnit";
            this.lblDensityUnit.Text = "g/cm^3";
            // 
            // lblCalculatedMass
            // 
            this.lblCalculatedMass.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.lblCalculatedMass.Name = "lblCalculatedMass";
            this.lblCalculatedMass.Text = "Calculated mass:";
            this.lblCalculatedMass.Width = 150;
            // 
            // inbCalculatedMass
            // 
            this.inbCalculatedMass.Break = C1.Win.C1InputPanel.BreakType.None;
            this.inbCalculatedMass.Maximum = new decimal(new int[] {
            -1530494976,
            232830,
            0,
            0});
            this.inbCalculatedMass.Name = "inbCalculatedMass";
            this.inbCalculatedMass.ReadOnly = true;
            this.inbCalculatedMass.ShowSpinButtons = false;
            this.inbCalculatedMass.Width = 120;
            // 
            // lblCalculatedMassUnit
            // 
            this.lblCalculatedMassUnit.Break = C1.Win.C1InputPanel.BreakType.Row;
            this.lblCalculatedMassUnit.Name = "lblCalculatedMassUnit";
            this.lblCalculatedMassUnit.Text = "kg";
            // 
            // lblDensityOffset
            // 
            this.lblDensityOffset.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.lblDensityOffset.Name = "lblDensityOffset";
            this.lblDensityOffset.Text = "Density offset:";
            this.lblDensityOffset.Width = 150;
            // 
            // inbDensityOffset
            // 
            this.inbDensityOffset.Break = C1.Win.C1InputPanel.BreakType.None;
            this.inbDensityOffset.Maximum = new decimal(new int[] {
            -1530494976,
            232830,
            0,
            0});
            this.inbDensityOffset.Name = "inbDensityOffset";
            this.inbDensityOffset.ShowSpinButtons = false;
            this.inbDensityOffset.Width = 120;
            this.inbDensityOffset.ValueChanged += new System.EventHandler(this.inbDensityOffset_ValueChanged);
            // 
            // lblDensityOffsetUnit
            // 
            this.lblDensityOffsetUnit.Break = C1.Win.C1InputPanel.BreakType.Row;
            this.lblDensityOffsetUnit.Name = "lblDensityOffsetUnit";
            this.lblDensityOffsetUnit.Text = "g/cm^3";
            // 
            // lblCalibrationLab
            // 
            this.lblCalibrationLab.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.lblCalibrationLab.Name = "lblCalibrationLab";
            this.lblCalibrationLab.Text = "Calibration lab:";
            this.lblCalibrationLab.Width = 150;
            // 
            // txtCalibrationLab
            // 
            this.txtCalibrationLab.Break = C1.Win.C1InputPanel.BreakType.None;
            this.txtCalibrationLab.Name = "txtCalibrationLab";
            this.txtCalibrationLab.ReadOnly = true;
            this.txtCalibrationLab.Width = 120;
            // 
            // butSelectLab
            // 
            this.butSelectLab.Image = global::BrivaNo.Properties.Resources.EditTableHS;
            this.butSelectLab.Name = "butSelectLab";
            this.butSelectLab.Click += new System.EventHandler(this.butSelectLab_Click);
            // 
            // butCancel
            // 
            this.butCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.butCancel.Location = new System.Drawing.Point(327, 220);
            this.butCancel.Name = "butCancel";
            this.butCancel.Size = new System.Drawing.Size(75, 25);
            this.butCancel.TabIndex = 12;
            this.butCancel.Text = "Cancel";
            this.butCancel.UseVisualStyleBackColor = true;
            this.butCancel.Click += new System.EventHandler(this.butCancel_Click);
            // 
            // butOK
            // 
            this.butOK.Location = new System.Drawing.Point(248, 220);
            this.butOK.Name = "butOK";
            this.butOK.Size = new System.Drawing.Size(75, 25);
            this.butOK.TabIndex = 11;
            this.butOK.Text = "OK";
            this.butOK.UseVisualStyleBackColor = true;
            this.butOK.Click += new System.EventHandler(this.butOK_Click);
            // 
            // WSD9FormVolumeDialog
            // 
            this.AcceptButton = this.butOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundColor = System.Drawing.Color.FromArgb(246, 246, 246);
            this.CancelButton = this.butCancel;
            this.ClientSize = new System.Drawing.Size(406, 249);
            this.Controls.Add(this.sizerMisc);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WSD9FormVolumeDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "WSD9FormVolumeDialog";
            this.VisualStyleHolder = C1.Win.C1Ribbon.VisualStyle.Custom;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.WSD9FormVolumeDialog_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.WSD9FormVolumeDialog_FormClosed);
            this.Load += new System.EventHandler(this.WSD9FormVolumeDialog_Load);
            ((System.ComponentModel.ISupportInitialize)(this.sizerMisc)).EndInit();
            this.sizerMisc.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ipanGeneral)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.butCancel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.butOK)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private C1.Win.C1Sizer.C1Sizer sizerMisc;
        private C1.Win.C1InputPanel.C1InputPanel ipanGeneral;
        private C1.Win.C1InputPanel.InputGroupHeader grpInput;
        private C1.Win.C1InputPanel.InputLabel lblVolume;
        private C1.Win.C1InputPanel.InputNumericBox inbVolume;
        private C1.Win.C1InputPanel.InputGroupHeader grpCalculatedMass;
        private C1.Win.C1Input.C1Button butCancel;
        private C1.Win.C1Input.C1Button butOK;
        private C1.Win.C1InputPanel.InputComboBox cmbVolumeUnits;
        private C1.Win.C1InputPanel.InputLabel lblTemperature;
        private C1.Win.C1InputPanel.InputNumericBox inbTemperature;
        private C1.Win.C1InputPanel.InputLabel lblTemperatureUnit;
        private C1.Win.C1InputPanel.InputLabel lblDensity;
        private C1.Win.C1InputPanel.InputNumericBox inbDensity;
        private C1.Win.C1InputPanel.InputLabel lblCalculatedMass;
        private C1.Win.C1InputPanel.InputNumericBox inbCalculatedMass;
        private C1.Win.C1InputPanel.InputLabel lblCalculatedMassUnit;
        private C1.Win.C1InputPanel.InputLabel lblDensityUnit;
        private C1.Win.C1InputPanel.InputLabel lblDensityOffset;
        private C1.Win.C1InputPanel.InputNumericBox inbDensityOffset;
        private C1.Win.C1InputPanel.InputLabel lblDensityOffsetUnit;
        private C1.Win.C1InputPanel.InputLabel lblCalibrationLab;
        private C1.Win.C1InputPanel.InputTextBox txtCalibrationLab;
        private C1.Win.C1InputPanel.InputButton butSelectLab;
    }
}
