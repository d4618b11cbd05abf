namespace BrivaNo.Functions.Calibrator
{
    partial class WSD9ScaleEditorForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.scaleEditorSizer = new C1.Win.C1Sizer.C1Sizer();
            this.ipanScaleEditor = new C1.Win.C1InputPanel.C1InputPanel();
            this.lblScaleType = new C1.Win.C1InputPanel.InputLabel();
            this.cmbScales = new C1.Win.C1InputPanel.InputComboBox();
            this.lblSacleAddress = new C1.Win.C1InputPanel.InputLabel();
            this.inbSacleAddress = new C1.Win.C1InputPanel.InputNumericBox();
            this.lblGhostEnable = new C1.Win.C1InputPanel.InputLabel();
            this.chkEnable = new C1.Win.C1InputPanel.InputCheckBox();
            this.ighComSettings = new C1.Win.C1InputPanel.InputGroupHeader();
            this.lblComPort = new C1.Win.C1InputPanel.InputLabel();
            this.cmbComPorts = new C1.Win.C1InputPanel.InputComboBox();
            this.lblBaudRates = new C1.Win.C1InputPanel.InputLabel();
            this.cmbBaudRates = new C1.Win.C1InputPanel.InputComboBox();
            this.lblDataBits = new C1.Win.C1InputPanel.InputLabel();
            this.cmbDataBits = new C1.Win.C1InputPanel.InputComboBox();
            this.lblParity = new C1.Win.C1InputPanel.InputLabel();
            this.cmbParities = new C1.Win.C1InputPanel.InputComboBox();
            this.lblStopBits = new C1.Win.C1InputPanel.InputLabel();
            this.cmbStopBits = new C1.Win.C1InputPanel.InputComboBox();
            this.lblHandshake = new C1.Win.C1InputPanel.InputLabel();
            this.cmbHandshakes = new C1.Win.C1InputPanel.InputComboBox();
            this.ighMeasurement = new C1.Win.C1InputPanel.InputGroupHeader();
            this.lblMaximum = new C1.Win.C1InputPanel.InputLabel();
            this.cmbMaximumUnit = new C1.Win.C1InputPanel.InputNumericBox();
            this.cmbMassUnits = new C1.Win.C1InputPanel.InputComboBox();
            this.lblStopLimit = new C1.Win.C1InputPanel.InputLabel();
            this.inbStopLimit = new C1.Win.C1InputPanel.InputNumericBox();
            this.lblStopLimitUnit = new C1.Win.C1InputPanel.InputLabel();
            this.lblFillingFilter = new C1.Win.C1InputPanel.InputLabel();
            this.inbFillingFilter = new C1.Win.C1InputPanel.InputNumericBox();
            this.lblFillingFilterUnit = new C1.Win.C1InputPanel.InputLabel();
            this.lblDrainingFilter = new C1.Win.C1InputPanel.InputLabel();
            this.inbDrainingFilter = new C1.Win.C1InputPanel.InputNumericBox();
            this.lblDrainingFilterUnit = new C1.Win.C1InputPanel.InputLabel();
            this.lblFilteringMode = new C1.Win.C1InputPanel.InputLabel();
            this.cmbFilteringMode = new C1.Win.C1InputPanel.InputComboBox();
            this.lblTolerance = new C1.Win.C1InputPanel.InputLabel();
            this.inbTolerance = new C1.Win.C1InputPanel.InputNumericBox();
            this.lblToleranceUnit = new C1.Win.C1InputPanel.InputLabel();
            this.lblRepeatMax = new C1.Win.C1InputPanel.InputLabel();
            this.inbRepeatMax = new C1.Win.C1InputPanel.InputNumericBox();
            this.lblRepeatMaxUnit = new C1.Win.C1InputPanel.InputLabel();
            this.catchContainerIGHeader = new C1.Win.C1InputPanel.InputGroupHeader();
            this.digitalOutILabel = new C1.Win.C1InputPanel.InputLabel();
            this.digitalOutIComboBox = new C1.Win.C1InputPanel.InputComboBox();
            this.digitalOutLevelIComboBox = new C1.Win.C1InputPanel.InputComboBox();
            this.emptyingTimeILabel = new C1.Win.C1InputPanel.InputLabel();
            this.emptyingTimeINumericBox = new C1.Win.C1InputPanel.InputNumericBox();
            this.emptyingTimeUnitILabel = new C1.Win.C1InputPanel.InputLabel();
            this.inputLabel1 = new C1.Win.C1InputPanel.InputLabel();
            this.enableEmptyingICheckBox = new C1.Win.C1InputPanel.InputCheckBox();
            this.butCancel = new C1.Win.C1Input.C1Button();
            this.butOK = new C1.Win.C1Input.C1Button();
            ((System.ComponentModel.ISupportInitialize)(this.scaleEditorSizer)).BeginInit();
            this.scaleEditorSizer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ipanScaleEditor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.butCancel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.butOK)).BeginInit();
            this.SuspendLayout();
            // 
            // scaleEditorSizer
            // 
            this.scaleEditorSizer.Controls.Add(this.ipanScaleEditor);
            this.scaleEditorSizer.Controls.Add(this.butCancel);
            this.scaleEditorSizer.Controls.Add(this.butOK);
            this.scaleEditorSizer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scaleEditorSizer.GridDefinition = "93.8741721854305:False:False;4.13907284768212:False:True;\t61.1241217798595:False:False;17.5644028103045:False:True;17.5644028103045:False:True;";
            this.scaleEditorSizer.Location = new System.Drawing.Point(0, 0);
            this.scaleEditorSizer.Name = "scaleEditorSizer";
            this.scaleEditorSizer.Size = new System.Drawing.Size(427, 604);
            this.scaleEditorSizer.TabIndex = 0;
            this.scaleEditorSizer.Text = "c1Sizer1";
            // 
            // ipanScaleEditor
            // 
            this.ipanScaleEditor.AutoSizeElement = C1.Framework.AutoSizeElement.Both;
            this.ipanScaleEditor.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.ipanScaleEditor.Items.Add(this.lblScaleType);
            this.ipanScaleEditor.Items.Add(this.cmbScales);
            this.ipanScaleEditor.Items.Add(this.lblSacleAddress);
            this.ipanScaleEditor.Items.Add(this.inbSacleAddress);
            this.ipanScaleEditor.Items.Add(this.lblGhostEnable);
            this.ipanScaleEditor.Items.Add(this.chkEnable);
            this.ipanScaleEditor.Items.Add(this.ighComSettings);
            this.ipanScaleEditor.Items.Add(this.lblComPort);
            this.ipanScaleEditor.Items.Add(this.cmbComPorts);
            this.ipanScaleEditor.Items.Add(this.lblBaudRates);
            this.ipanScaleEditor.Items.Add(this.cmbBaudRates);
            this.ipanScaleEditor.Items.Add(this.lblDataBits);
            this.ipanScaleEditor.Items.Add(this.cmbDataBits);
            this.ipanScaleEditor.Items.Add(this.lblParity);
            this.ipanScaleEditor.Items.Add(this.cmbParities);
            this.ipanScaleEditor.Items.Add(this.lblStopBits);
            this.ipanScaleEditor.Items.Add(this.cmbStopBits);
            this.ipanScaleEditor.Items.Add(this.lblHandshake);
            this.ipanScaleEditor.Items.Add(this.cmbHandshakes);
            this.ipanScaleEditor.Items.Add(this.ighMeasurement);
            this.ipanScaleEditor.Items.Add(this.lblMaximum);
            this.ipanScaleEditor.Items.Add(this.cmbMaximumUnit);
            this.ipanScaleEditor.Items.Add(this.cmbMassUnits);
            this.ipanScaleEditor.Items.Add(this.lblStopLimit);
            this.ipanScaleEditor.Items.Add(this.inbStopLimit);
            this.ipanScaleEditor.Items.Add(this.lblStopLimitUnit);
            this.ipanScaleEditor.Items.Add(this.lblFillingFilter);
            this.ipanScaleEditor.Items.Add(this.inbFillingFilter);
            this.ipanScaleEditor.Items.Add(this.lblFillingFilterUnit);
            this.ipanScaleEditor.Items.Add(this.lblDrainingFilter);
            this.ipanScaleEditor.Items.Add(this.inbDrainingFilter);
            this.ipanScaleEditor.Items.Add(this.lblDrainingFilterUnit);
            this.ipanScaleEditor.Items.Add(this.lblFilteringMode);
            this.ipanScaleEditor.Items.Add(this.cmbFilteringMode);
            this.ipanScaleEditor.Items.Add(this.lblTolerance);
            this.ipanScaleEditor.Items.Add(this.inbTolerance);
            this.ipanScaleEditor.Items.Add(this.lblToleranceUnit);
            this.ipanScaleEditor.Items.Add(this.lblRepeatMax);
            this.ipanScaleEditor.Items.Add(this.inbRepeatMax);
            this.ipanScaleEditor.Items.Add(this.lblRepeatMaxUnit);
            this.ipanScaleEditor.Items.Add(this.catchContainerIGHeader);
            this.ipanScaleEditor.Items.Add(this.digitalOutILabel);
            this.ipanScaleEditor.Items.Add(this.digitalOutIComboBox);
            this.ipanScaleEditor.Items.Add(this.digitalOutLevelIComboBox);
            this.ipanScaleEditor.Items.Add(this.emptyingTimeILabel);
            this.ipanScaleEditor.Items.Add(this.emptyingTimeINumericBox);
            this.ipanScaleEditor.Items.Add(this.emptyingTimeUnitILabel);
            this.ipanScaleEditor.Items.Add(this.inputLabel1);
            this.ipanScaleEditor.Items.Add(this.enableEmptyingICheckBox);
            this.ipanScaleEditor.Location = new System.Drawing.Point(4, 4);
            this.ipanScaleEditor.Name = "ipanScaleEditor";
            this.ipanScaleEditor.Size = new System.Drawing.Size(419, 567);
            this.ipanScaleEditor.TabIndex = 14;
            this.ipanScaleEditor.VisualStyle = C1.Win.C1InputPanel.VisualStyle.Custom;
            // 
            // lblScaleType
            // 
            this.lblScaleType.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.lblScaleType.Name = "lblScaleType";
            this.lblScaleType.Text = "Scale type:";
            this.lblScaleType.Width = 150;
            // 
            // cmbScales
            // 
            this.cmbScales.Name = "cmbScales";
            this.cmbScales.Width = 250;
            this.cmbScales.ChangeCommitted += new System.EventHandler(this.cmbScales_ChangeCommitted);
            // 
            // lblSacleAddress
            // 
            this.lblSacleAddress.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.lblSacleAddress.Name = "lblSacleAddress";
            this.lblSacleAddress.Text = "Scale address:";
            this.lblSacleAddress.Width = 150;
            // 
            // inbSacleAddress
            // 
            this.inbSacleAddress.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.inbSacleAddress.Name = "inbSacleAddress";
            // 
            // lblGhostEnable
            // 
            this.lblGhostEnable.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.lblGhostEnable.Name = "lblGhostEnable";
            this.lblGhostEnable.Text = "     ";
            this.lblGhostEnable.Width = 150;
            // 
            // chkEnable
            // 
            this.chkEnable.Name = "chkEnable";
            this.chkEnable.Text = "Enable reading mass from this scale";
            // 
            // ighComSettings
            // 
            this.ighComSettings.Collapsible = true;
            this.ighComSettings.Name = "ighComSettings";
            this.ighComSettings.Text = "Communcation port";
            // 
            // lblComPort
            // 
            this.lblComPort.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.lblComPort.Name = "lblComPort";
            this.lblComPort.Text = "COM Port:";
            this.lblComPort.Width = 150;
            // 
            // cmbComPorts
            // 
            this.cmbComPorts.Name = "cmbComPorts";
            // 
            // lblBaudRates
            // 
            this.lblBaudRates.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.lblBaudRates.Name = "lblBaudRates";
            this.lblBaudRates.Text = "Baud rate:";
            this.lblBaudRates.Width = 150;
            // 
            // cmbBaudRates
            // 
            this.cmbBaudRates.Name = "cmbBaudRates";
            // 
            // lblDataBits
            // 
            this.lblDataBits.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.lblDataBits.Name = "lblDataBits";
            this.lblDataBits.Text = "Data bits:";
            this.lblDataBits.Width = 150;
            // 
            // cmbDataBits
            // 
            this.cmbDataBits.Name = "cmbDataBits";
            // 
            // lblParity
            // 
            this.lblParity.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.lblParity.Name = "lblParity";
            this.lblParity.Text = "Parity:";
            this.lblParity.Width = 150;
            // 
            // cmbParities
            // 
            this.cmbParities.Name = "cmbParities";
            // 
            // lblStopBits
            // 
            this.lblStopBits.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.lblStopBits.Name = "lblStopBits";
            this.lblStopBits.Text = "Stop bits:";
            this.lblStopBits.Width = 150;
            // 
            // cmbStopBits
            // 
            this.cmbStopBits.Name = "cmbStopBits";
            // 
            // lblHandshake
            // 
            this.lblHandshake.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.lblHandshake.Name = "lblHandshake";
            this.lblHandshake.Text = "Handshake:";
            this.lblHandshake.Width = 150;
            // 
            // cmbHandshakes
            // 
            this.cmbHandshakes.Name = "cmbHandshakes";
            // 
            // ighMeasurement
            // 
            this.ighMeasurement.Collapsible = true;
            this.ighMeasurement.Name = "ighMeasurement";
            this.ighMeasurement.Text = "Measurement setup";
            // 
            // lblMaximum
            // 
            this.lblMaximum.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.lblMaximum.Name = "lblMaximum";
            this.lblMaximum.Text = "Mass maximum:";
            this.lblMaximum.Width = 150;
            // 
            // cmbMaximumUnit
            // 
            this.cmbMaximumUnit.Break = C1.Win.C1InputPanel.BreakType.None;
            this.cmbMaximumUnit.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.cmbMaximumUnit.Name = "cmbMaximumUnit";
            // 
            // cmbMassUnits
            // 
            this.cmbMassUnits.Name = "cmbMassUnits";
            this.cmbMassUnits.Width = 75;
            this.cmbMassUnits.ChangeCommitted += new System.EventHandler(this.cmbMassUnits_ChangeCommitted);
            // 
            // lblStopLimit
            // 
            this.lblStopLimit.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.lblStopLimit.Name = "lblStopLimit";
            this.lblStopLimit.Text = "Mass limit:";
            this.lblStopLimit.Width = 150;
            // 
            // inbStopLimit
            // 
            this.inbStopLimit.Break = C1.Win.C1InputPanel.BreakType.None;
            this.inbStopLimit.Name = "inbStopLimit";
            // 
            // lblStopLimitUnit
            // 
            this.lblStopLimitUnit.Break = C1.Win.C1InputPanel.BreakType.Row;
            this.lblStopLimitUnit.Name = "lblStopLimitUnit";
            this.lblStopLimitUnit.Text = "% of maximum mass.";
            // 
            // lblFillingFilter
            // 
            this.lblFillingFilter.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.lblFillingFilter.Name = "lblFillingFilter";
            this.lblFillingFilter.Text = "Filling filter:";
            this.lblFillingFilter.Width = 150;
            // 
            // inbFillingFilter
            // 
            this.inbFillingFilter.Break = C1.Win.C1InputPanel.BreakType.None;
            this.inbFillingFilter.Name = "inbFillingFilter";
            // 
            // lblFillingFilterUnit
            // 
            this.lblFillingFilterUnit.Break = C1.Win.C1InputPanel.BreakType.Row;
            this.lblFillingFilterUnit.Name = "lblFillingFilterUnit";
            this.lblFillingFilterUnit.Text = "readings";
            // 
            // lblDrainingFilter
            // 
            this.lblDrainingFilter.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.lblDrainingFilter.Name = "lblDrainingFilter";
            this.lblDrainingFilter.Text = "Draining filter:";
            this.lblDrainingFilter.Width = 150;
            // 
            // inbDrainingFilter
            // 
            this.inbDrainingFilter.Break = C1.Win.C1InputPanel.BreakType.None;
            this.inbDrainingFilter.Name = "inbDrainingFilter";
            // 
            // lblDrainingFilterUnit
            // 
            this.lblDrainingFilterUnit.Break = C1.Win.C1InputPanel.BreakType.Row;
            this.lblDrainingFilterUnit.Name = "lblDrainingFilterUnit";
            this.lblDrainingFilterUnit.Text = "readings";
            // 
            // lblFilteringMode
            // 
            this.lblFilteringMode.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.lblFilteringMode.Name = "lblFilteringMode";
            this.lblFilteringMode.Text = "Filtering mode:";
            this.lblFilteringMode.Width = 150;
            // 
            // cmbFilteringMode
            // 
            this.cmbFilteringMode.Name = "cmbFilteringMode";
            this.cmbFilteringMode.Width = 250;
            // 
            // lblTolerance
            // 
            this.lblTolerance.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.lblTolerance.Name = "lblTolerance";
            this.lblTolerance.Text = "Tolerance:";
            this.lblTolerance.Width = 150;
            // 
            // inbTolerance
            // 
            this.inbTolerance.Break = C1.Win.C1InputPanel.BreakType.None;
            this.inbTolerance.DecimalPlaces = 3;
            this.inbTolerance.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.inbTolerance.Name = "inbTolerance";
            // 
            // lblToleranceUnit
            // 
            this.lblToleranceUnit.Break = C1.Win.C1InputPanel.BreakType.Row;
            this.lblToleranceUnit.Name = "lblToleranceUnit";
            this.lblToleranceUnit.Text = "kg";
            // 
            // lblRepeatMax
            // 
            this.lblRepeatMax.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.lblRepeatMax.Name = "lblRepeatMax";
            this.lblRepeatMax.Text = "Stop processing after:";
            this.lblRepeatMax.Width = 150;
            // 
            // inbRepeatMax
            // 
            this.inbRepeatMax.Break = C1.Win.C1InputPanel.BreakType.None;
            this.inbRepeatMax.Name = "inbRepeatMax";
            // 
            // lblRepeatMaxUnit
            // 
            this.lblRepeatMaxUnit.Break = C1.Win.C1InputPanel.BreakType.Row;
            this.lblRepeatMaxUnit.Name = "lblRepeatMaxUnit";
            this.lblRepeatMaxUnit.Text = "readings";
            // 
            // catchContainerIGHeader
            // 
            this.catchContainerIGHeader.Collapsible = true;
            this.catchContainerIGHeader.Name = "catchContainerIGHeader";
            this.catchContainerIGHeader.Text = "Catch container";
            // 
            // digitalOutILabel
            // 
            this.digitalOutILabel.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.digitalOutILabel.Name = "digitalOutILabel";
            this.digitalOutILabel.Text = "Emptying valve control:";
            this.digitalOutILabel.Width = 150;
            // 
            // digitalOutIComboBox
            // 
            this.digitalOutIComboBox.Break = C1.Win.C1InputPanel.BreakType.None;
            this.digitalOutIComboBox.Name = "digitalOutIComboBox";
            // 
            // digitalOutLevelIComboBox
            // 
            this.digitalOutLevelIComboBox.Name = "digitalOutLevelIComboBox";
            this.digitalOutLevelIComboBox.Width = 75;
            // 
            // emptyingTimeILabel
            // 
            this.emptyingTimeILabel.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.emptyingTimeILabel.Name = "emptyingTimeILabel";
            this.emptyingTimeILabel.Text = "Emptying time:";
            this.emptyingTimeILabel.Width = 150;
            // 
            // emptyingTimeINumericBox
            // 
            this.emptyingTimeINumericBox.Break = C1.Win.C1InputPanel.BreakType.None;
            this.emptyingTimeINumericBox.DecimalPlaces = 3;
            this.emptyingTimeINumericBox.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.emptyingTimeINumericBox.Name = "emptyingTimeINumericBox";
            // 
            // emptyingTimeUnitILabel
            // 
            this.emptyingTimeUnitILabel.Break = C1.Win.C1InputPanel.BreakType.Row;
            this.emptyingTimeUnitILabel.Name = "emptyingTimeUnitILabel";
            this.emptyingTimeUnitILabel.Text = "s";
            // 
            // inputLabel1
            // 
            this.inputLabel1.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.inputLabel1.Name = "inputLabel1";
            this.inputLabel1.Text = "     ";
            this.inputLabel1.Width = 150;
            // 
            // enableEmptyingICheckBox
            // 
            this.enableEmptyingICheckBox.Name = "enableEmptyingICheckBox";
            this.enableEmptyingICheckBox.Text = "Enable automated emptying";
            // 
            // butCancel
            // 
            this.butCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.butCancel.Location = new System.Drawing.Point(348, 575);
            this.butCancel.Name = "butCancel";
            this.butCancel.Size = new System.Drawing.Size(75, 25);
            this.butCancel.TabIndex = 13;
            this.butCancel.Text = "Cancel";
            this.butCancel.UseVisualStyleBackColor = true;
            this.butCancel.VisualStyle = C1.Win.C1Input.VisualStyle.System;
            this.butCancel.Click += new System.EventHandler(this.butCancel_Click);
            // 
            // butOK
            // 
            this.butOK.Location = new System.Drawing.Point(269, 575);
            this.butOK.Name = "butOK";
            this.butOK.Size = new System.Drawing.Size(75, 25);
            this.butOK.TabIndex = 12;
            this.butOK.Text = "OK";
            this.butOK.UseVisualStyleBackColor = true;
            this.butOK.VisualStyle = C1.Win.C1Input.VisualStyle.System;
            this.butOK.Click += new System.EventHandler(this.butOK_Click);
            // 
            // WSD9ScaleEditorForm
            // 
            this.AcceptButton = this.butOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(246)))), ((int)(((byte)(246)))));
            this.CancelButton = this.butCancel;
            this.ClientSize = new System.Drawing.Size(427, 604);
            this.Controls.Add(this.scaleEditorSizer);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(435, 490);
            this.Name = "WSD9ScaleEditorForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "WSD9ScaleEditorForm";
            this.VisualStyleHolder = C1.Win.C1Ribbon.VisualStyle.Custom;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.WSD9ScaleEditorForm_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.WSD9ScaleEditorForm_FormClosed);
            this.Load += new System.EventHandler(this.WSD9ScaleEditorForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.scaleEditorSizer)).EndInit();
            this.scaleEditorSizer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ipanScaleEditor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.butCancel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.butOK)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private C1.Win.C1Sizer.C1Sizer scaleEditorSizer;
        private C1.Win.C1Input.C1Button butOK;
        private C1.Win.C1InputPanel.C1InputPanel ipanScaleEditor;
        private C1.Win.C1Input.C1Button butCancel;
        private C1.Win.C1InputPanel.InputGroupHeader ighComSettings;
        private C1.Win.C1InputPanel.InputLabel lblComPort;
        private C1.Win.C1InputPanel.InputComboBox cmbComPorts;
        private C1.Win.C1InputPanel.InputLabel lblBaudRates;
        private C1.Win.C1InputPanel.InputComboBox cmbBaudRates;
        private C1.Win.C1InputPanel.InputLabel lblDataBits;
        private C1.Win.C1InputPanel.InputComboBox cmbDataBits;
        private C1.Win.C1InputPanel.InputLabel lblParity;
        private C1.Win.C1InputPanel.InputComboBox cmbParities;
        private C1.Win.C1InputPanel.InputLabel lblStopBits;
        private C1.Win.C1InputPanel.InputComboBox cmbStopBits;
        private C1.Win.C1InputPanel.InputLabel lblHandshake;
        private C1.Win.C1InputPanel.InputComboBox cmbHandshakes;
        private C1.Win.C1InputPanel.InputGroupHeader ighMeasurement;
        private C1.Win.C1InputPanel.InputLabel lblMaximum;
        private C1.Win.C1InputPanel.InputNumericBox cmbMaximumUnit;
        private C1.Win.C1InputPanel.InputLabel lblStopLimit;
        private C1.Win.C1InputPanel.InputNumericBox inbStopLimit;
        private C1.Win.C1InputPanel.InputLabel lblStopLimitUnit;
        private C1.Win.C1InputPanel.InputLabel lblFillingFilter;
        private C1.Win.C1InputPanel.InputNumericBox inbFillingFilter;
        private C1.Win.C1InputPanel.InputLabel lblFillingFilterUnit;
        private C1.Win.C1InputPanel.InputLabel lblRepeatMax;
        private C1.Win.C1InputPanel.InputNumericBox inbRepeatMax;
        private C1.Win.C1InputPanel.InputLabel lblRepeatMaxUnit;
        private C1.Win.C1InputPanel.InputLabel lblScaleType;
        private C1.Win.C1InputPanel.InputCheckBox chkEnable;
        private C1.Win.C1InputPanel.InputComboBox cmbScales;
        private C1.Win.C1InputPanel.InputComboBox cmbMassUnits;
        private C1.Win.C1InputPanel.InputLabel lblTolerance;
        private C1.Win.C1InputPanel.InputNumericBox inbTolerance;
        private C1.Win.C1InputPanel.InputLabel lblToleranceUnit;
        private C1.Win.C1InputPanel.InputLabel lblSacleAddress;
        private C1.Win.C1InputPanel.InputNumericBox inbSacleAddress;
        private C1.Win.C1InputPanel.InputLabel lblGhostEnable;
        private C1.Win.C1InputPanel.InputLabel lblDrainingFilter;
        private C1.Win.C1InputPanel.InputNumericBox inbDrainingFilter;
        private C1.Win.C1InputPanel.InputLabel lblDrainingFilterUnit;
        private C1.Win.C1InputPanel.InputLabel lblFilteringMode;
        private C1.Win.C1InputPanel.InputComboBox cmbFilteringMode;
        private C1.Win.C1InputPanel.InputGroupHeader catchContainerIGHeader;
        private C1.Win.C1InputPanel.InputLabel digitalOutILabel;
        private C1.Win.C1InputPanel.InputComboBox digitalOutIComboBox;
        private C1.Win.C1InputPanel.InputComboBox digitalOutLevelIComboBox;
        private C1.Win.C1InputPanel.InputLabel emptyingTimeILabel;
        private C1.Win.C1InputPanel.InputNumericBox emptyingTimeINumericBox;
        private C1.Win.C1InputPanel.InputLabel emptyingTimeUnitILabel;
        private C1.Win.C1InputPanel.InputLabel inputLabel1;
        private C1.Win.C1InputPanel.InputCheckBox enableEmptyingICheckBox;
    }
}
