namespace BrivaNo
{
  partial class WSD9FormDensity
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WSD9FormDensity));
      this.wizDensityCal = new WSD9Wizard.Wizard();
      this.wizPageStart = new WSD9Wizard.WizardPage();
      this.ipanStepStart = new C1.Win.C1InputPanel.C1InputPanel();
      this.ighCalInfoDetails = new C1.Win.C1InputPanel.InputGroupHeader();
      this.lblTitle = new C1.Win.C1InputPanel.InputLabel();
      this.txtTitle = new C1.Win.C1InputPanel.InputTextBox();
      this.butOpenStart = new C1.Win.C1InputPanel.InputButton();
      this.lblCalibrators = new C1.Win.C1InputPanel.InputLabel();
      this.txtCalibrators = new C1.Win.C1InputPanel.InputTextBox();
      this.lblLaboratory = new C1.Win.C1InputPanel.InputLabel();
      this.txtLaboratory = new C1.Win.C1InputPanel.InputTextBox();
      this.lblCalibratedAt = new C1.Win.C1InputPanel.InputLabel();
      this.idpCalibrationDate = new C1.Win.C1InputPanel.InputDatePicker();
      this.itpCalibrationTime = new C1.Win.C1InputPanel.InputTimePicker();
      this.ighMeterData = new C1.Win.C1InputPanel.InputGroupHeader();
      this.lblSensorSerial = new C1.Win.C1InputPanel.InputLabel();
      this.txtSensorSerial = new C1.Win.C1InputPanel.InputTextBox();
      this.lblTxmSerial = new C1.Win.C1InputPanel.InputLabel();
      this.txtTxmSerial = new C1.Win.C1InputPanel.InputTextBox();
      this.lblAccountNumber = new C1.Win.C1InputPanel.InputLabel();
      this.txtAccountNumber = new C1.Win.C1InputPanel.InputTextBox();
      this.lblSensorMaterial = new C1.Win.C1InputPanel.InputLabel();
      this.cmbSensorMaterial = new C1.Win.C1InputPanel.InputComboBox();
      this.lblDensityDW = new C1.Win.C1InputPanel.InputLabel();
      this.inbDensityDW = new C1.Win.C1InputPanel.InputNumericBox();
      this.lblDensityDWUnit = new C1.Win.C1InputPanel.InputLabel();
      this.lblDensityKT = new C1.Win.C1InputPanel.InputLabel();
      this.inbDensityKT = new C1.Win.C1InputPanel.InputNumericBox();
      this.wizHeadStart = new WSD9Wizard.WizardHeader();
      this.wizPageAirCal = new WSD9Wizard.WizardPage();
      this.sizerAirCal = new C1.Win.C1Sizer.C1Sizer();
      this.lblProgressInfo = new System.Windows.Forms.Label();
      this.pgbCalibration = new System.Windows.Forms.ProgressBar();
      this.ipanStepCalibration = new C1.Win.C1InputPanel.C1InputPanel();
      this.ighCalculatedResults = new C1.Win.C1InputPanel.InputGroupHeader();
      this.lblDensityA = new C1.Win.C1InputPanel.InputLabel();
      this.inbDensityA = new C1.Win.C1InputPanel.InputNumericBox();
      this.lblDensityAUnit = new C1.Win.C1InputPanel.InputLabel();
      this.lblDensityB = new C1.Win.C1InputPanel.InputLabel();
      this.inbDensityB = new C1.Win.C1InputPanel.InputNumericBox();
      this.lblDensityBUnit = new C1.Win.C1InputPanel.InputLabel();
      this.butDownload = new C1.Win.C1InputPanel.InputButton();
      this.ighCheckDensity = new C1.Win.C1InputPanel.InputGroupHeader();
      this.lblDensity = new C1.Win.C1InputPanel.InputLabel();
      this.inbDensity = new C1.Win.C1InputPanel.InputNumericBox();
      this.lblDensityUnit = new C1.Win.C1InputPanel.InputLabel();
      this.butReadDensity = new C1.Win.C1InputPanel.InputButton();
      this.tsBrowser = new System.Windows.Forms.ToolStrip();
      this.butNewCalibration = new System.Windows.Forms.ToolStripButton();
      this.butOpen = new System.Windows.Forms.ToolStripButton();
      this.butSave = new System.Windows.Forms.ToolStripButton();
      this.butSaveAs = new System.Windows.Forms.ToolStripButton();
      this.butExport = new System.Windows.Forms.ToolStripButton();
      this.butPrint = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
      this.butStartAir = new System.Windows.Forms.ToolStripButton();
      this.butStartWater = new System.Windows.Forms.ToolStripButton();
      this.butAbort = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      this.lblDuration = new System.Windows.Forms.ToolStripLabel();
      this.txtDuration = new System.Windows.Forms.ToolStripTextBox();
      this.lblDurationUnit = new System.Windows.Forms.ToolStripLabel();
      this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
      this.butMoreDecimals = new System.Windows.Forms.ToolStripButton();
      this.butLessDecimals = new System.Windows.Forms.ToolStripButton();
      this.butRefresh = new System.Windows.Forms.ToolStripButton();
      this.fgResults = new C1.Win.C1FlexGrid.C1FlexGrid();
      this.wizHeadAirCal = new WSD9Wizard.WizardHeader();
      this.wizPageWaterCal = new WSD9Wizard.WizardPage();
      this.wizHeadWaterCal = new WSD9Wizard.WizardHeader();
      this.wizDensityCal.SuspendLayout();
      this.wizPageStart.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.ipanStepStart)).BeginInit();
      this.wizPageAirCal.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.sizerAirCal)).BeginInit();
      this.sizerAirCal.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.ipanStepCalibration)).BeginInit();
      this.tsBrowser.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.fgResults)).BeginInit();
      this.wizPageWaterCal.SuspendLayout();
      this.SuspendLayout();
      // 
      // wizDensityCal
      // 
      this.wizDensityCal.Controls.Add(this.wizPageStart);
      this.wizDensityCal.Controls.Add(this.wizPageAirCal);
      this.wizDensityCal.Controls.Add(this.wizPageWaterCal);
      this.wizDensityCal.Dock = System.Windows.Forms.DockStyle.Fill;
      this.wizDensityCal.Location = new System.Drawing.Point(0, 0);
      this.wizDensityCal.Name = "wizDensityCal";
      this.wizDensityCal.PageIndex = 0;
      this.wizDensityCal.Pages.AddRange(new WSD9Wizard.WizardPage[] {
            this.wizPageStart,
            this.wizPageAirCal});
      this.wizDensityCal.Size = new System.Drawing.Size(508, 544);
      this.wizDensityCal.TabIndex = 0;
      this.wizDensityCal.WizardFinished += new System.ComponentModel.CancelEventHandler(this.wizDensityCal_WizardFinished);
      this.wizDensityCal.WizardCancelled += new System.ComponentModel.CancelEventHandler(this.wizDensityCal_WizardCancelled);
      // 
      // wizPageStart
      // 
      this.wizPageStart.Controls.Add(this.ipanStepStart);
      this.wizPageStart.Controls.Add(this.wizHeadStart);
      this.wizPageStart.Dock = System.Windows.Forms.DockStyle.Fill;
      this.wizPageStart.FinishPage = false;
      this.wizPageStart.Location = new System.Drawing.Point(0, 0);
      this.wizPageStart.Name = "wizPageStart";
      this.wizPageStart.Size = new System.Drawing.Size(508, 496);
      this.wizPageStart.TabIndex = 2;
      // 
      // ipanStepStart
      // 
      this.ipanStepStart.AutoSizeElement = C1.Framework.AutoSizeElement.Both;
      this.ipanStepStart.CapturedElement = null;
      this.ipanStepStart.Dock = System.Windows.Forms.DockStyle.Fill;
      this.ipanStepStart.Font = new System.Drawing.Font("Segoe UI", 9F);
      this.ipanStepStart.Items.Add(this.ighCalInfoDetails);
      this.ipanStepStart.Items.Add(this.lblTitle);
      this.ipanStepStart.Items.Add(this.txtTitle);
      this.ipanStepStart.Items.Add(this.butOpenStart);
      this.ipanStepStart.Items.Add(this.lblCalibrators);
      this.ipanStepStart.Items.Add(this.txtCalibrators);
      this.ipanStepStart.Items.Add(this.lblLaboratory);
      this.ipanStepStart.Items.Add(this.txtLaboratory);
      this.ipanStepStart.Items.Add(this.lblCalibratedAt);
      this.ipanStepStart.Items.Add(this.idpCalibrationDate);
      this.ipanStepStart.Items.Add(this.itpCalibrationTime);
      this.ipanStepStart.Items.Add(this.ighMeterData);
      this.ipanStepStart.Items.Add(this.lblSensorSerial);
      this.ipanStepStart.Items.Add(this.txtSensorSerial);
      this.ipanStepStart.Items.Add(this.lblTxmSerial);
      this.ipanStepStart.Items.Add(this.txtTxmSerial);
      this.ipanStepStart.Items.Add(this.lblAccountNumber);
      this.ipanStepStart.Items.Add(this.txtAccountNumber);
      this.ipanStepStart.Items.Add(this.lblSensorMaterial);
      this.ipanStepStart.Items.Add(this.cmbSensorMaterial);
      this.ipanStepStart.Items.Add(this.lblDensityDW);
      this.ipanStepStart.Items.Add(this.inbDensityDW);
      this.ipanStepStart.Items.Add(this.lblDensityDWUnit);
      this.ipanStepStart.Items.Add(this.lblDensityKT);
      this.ipanStepStart.Items.Add(this.inbDensityKT);
      this.ipanStepStart.Location = new System.Drawing.Point(0, 95);
      this.ipanStepStart.Name = "ipanStepStart";
      this.ipanStepStart.Size = new System.Drawing.Size(508, 401);
      this.ipanStepStart.TabIndex = 3;
      this.ipanStepStart.VisualStyle = C1.Win.C1InputPanel.VisualStyle.Custom;
      // 
      // ighCalInfoDetails
      // 
      this.ighCalInfoDetails.Collapsible = true;
      this.ighCalInfoDetails.Name = "ighCalInfoDetails";
      this.ighCalInfoDetails.Text = "Details of calibration";
      // 
      // lblTitle
      // 
      this.lblTitle.Break = C1.Win.C1InputPanel.BreakType.Row;
      this.lblTitle.Name = "lblTitle";
      this.lblTitle.Text = "Title";
      // 
      // txtTitle
      // 
      this.txtTitle.Break = C1.Win.C1InputPanel.BreakType.None;
      this.txtTitle.Name = "txtTitle";
      this.txtTitle.Width = 460;
      // 
      // butOpenStart
      // 
      this.butOpenStart.Image = global::BrivaNo.Properties.Resources.openHS;
      this.butOpenStart.Name = "butOpenStart";
      this.butOpenStart.Click += new System.EventHandler(this.butOpenStart_Click);
      // 
      // lblCalibrators
      // 
      this.lblCalibrators.Break = C1.Win.C1InputPanel.BreakType.Row;
      this.lblCalibrators.Name = "lblCalibrators";
      this.lblCalibrators.Text = "Calibrated by:";
      // 
      // txtCalibrators
      // 
      this.txtCalibrators.Name = "txtCalibrators";
      this.txtCalibrators.Width = 460;
      // 
      // lblLaboratory
      // 
      this.lblLaboratory.Break = C1.Win.C1InputPanel.BreakType.Row;
      this.lblLaboratory.Name = "lblLaboratory";
      this.lblLaboratory.Text = "Laboratory:";
      // 
      // txtLaboratory
      // 
      this.txtLaboratory.Name = "txtLaboratory";
      this.txtLaboratory.Width = 460;
      // 
      // lblCalibratedAt
      // 
      this.lblCalibratedAt.Break = C1.Win.C1InputPanel.BreakType.Row;
      this.lblCalibratedAt.Name = "lblCalibratedAt";
      this.lblCalibratedAt.Text = "Date/Time of Calibration:";
      // 
      // idpCalibrationDate
      // 
      this.idpCalibrationDate.Break = C1.Win.C1InputPanel.BreakType.None;
      this.idpCalibrationDate.Name = "idpCalibrationDate";
      this.idpCalibrationDate.Width = 150;
      // 
      // itpCalibrationTime
      // 
      this.itpCalibrationTime.Name = "itpCalibrationTime";
      // 
      // ighMeterData
      // 
      this.ighMeterData.Collapsible = true;
      this.ighMeterData.Name = "ighMeterData";
      this.ighMeterData.Text = "Calibrated Meter";
      // 
      // lblSensorSerial
      // 
      this.lblSensorSerial.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
      this.lblSensorSerial.Name = "lblSensorSerial";
      this.lblSensorSerial.Text = "Sensor serial number:";
      this.lblSensorSerial.Width = 200;
      // 
      // txtSensorSerial
      // 
      this.txtSensorSerial.Name = "txtSensorSerial";
      this.txtSensorSerial.Validating += new System.ComponentModel.CancelEventHandler(this.txtSensorSerial_Validating);
      // 
      // lblTxmSerial
      // 
      this.lblTxmSerial.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
      this.lblTxmSerial.Name = "lblTxmSerial";
      this.lblTxmSerial.Text = "Transmitter serial number:";
      this.lblTxmSerial.Width = 200;
      // 
      // txtTxmSerial
      // 
      this.txtTxmSerial.Name = "txtTxmSerial";
      this.txtTxmSerial.Validating += new System.ComponentModel.CancelEventHandler(this.txtTxmSerial_Validating);
      // 
      // lblAccountNumber
      // 
      this.lblAccountNumber.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
      this.lblAccountNumber.Name = "lblAccountNumber";
      this.lblAccountNumber.Text = "Account number:";
      this.lblAccountNumber.Width = 200;
      // 
      // txtAccountNumber
      // 
      this.txtAccountNumber.Name = "txtAccountNumber";
      this.txtAccountNumber.Validating += new System.ComponentModel.CancelEventHandler(this.txtAccountNumber_Validating);
      // 
      // lblSensorMaterial
      // 
      this.lblSensorMaterial.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
      this.lblSensorMaterial.Name = "lblSensorMaterial";
      this.lblSensorMaterial.Text = "Sensor material:";
      this.lblSensorMaterial.Width = 200;
      // 
      // cmbSensorMaterial
      // 
      this.cmbSensorMaterial.Name = "cmbSensorMaterial";
      this.cmbSensorMaterial.Validating += new System.ComponentModel.CancelEventHandler(this.cmbSensorMaterial_Validating);
      // 
      // lblDensityDW
      // 
      this.lblDensityDW.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
      this.lblDensityDW.Name = "lblDensityDW";
      this.lblDensityDW.Text = "Density DW:";
      this.lblDensityDW.Width = 200;
      // 
      // inbDensityDW
      // 
      this.inbDensityDW.Break = C1.Win.C1InputPanel.BreakType.None;
      this.inbDensityDW.Name = "inbDensityDW";
      this.inbDensityDW.ShowSpinButtons = false;
      this.inbDensityDW.Validating += new System.ComponentModel.CancelEventHandler(this.inbDensityDW_Validating);
      // 
      // lblDensityDWUnit
      // 
      this.lblDensityDWUnit.Break = C1.Win.C1InputPanel.BreakType.Row;
      this.lblDensityDWUnit.Name = "lblDensityDWUnit";
      this.lblDensityDWUnit.Text = "°C";
      // 
      // lblDensityKT
      // 
      this.lblDensityKT.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
      this.lblDensityKT.Name = "lblDensityKT";
      this.lblDensityKT.Text = "Density KT:";
      this.lblDensityKT.Width = 200;
      // 
      // inbDensityKT
      // 
      this.inbDensityKT.Break = C1.Win.C1InputPanel.BreakType.None;
      this.inbDensityKT.Name = "inbDensityKT";
      this.inbDensityKT.ShowSpinButtons = false;
      this.inbDensityKT.Validating += new System.ComponentModel.CancelEventHandler(this.inbDensityKT_Validating);
      // 
      // wizHeadStart
      // 
      this.wizHeadStart.DescriptionText = "Density Calibrator Wizard helps you to calibrate density measurement of your sensor and transmitter in Air and Water mode.";
      this.wizHeadStart.Dock = System.Windows.Forms.DockStyle.Top;
      this.wizHeadStart.Image = ((System.Drawing.Image)(resources.GetObject("wizHeadStart.Image")));
      this.wizHeadStart.Location = new System.Drawing.Point(0, 0);
      this.wizHeadStart.Name = "wizHeadStart";
      this.wizHeadStart.Size = new System.Drawing.Size(508, 95);
      this.wizHeadStart.SpaceImageAndText = 4;
      this.wizHeadStart.TabIndex = 2;
      this.wizHeadStart.TitleText = "Welcome to the Density Calibrator Wizard!";
      // 
      // wizPageAirCal
      // 
      this.wizPageAirCal.Controls.Add(this.sizerAirCal);
      this.wizPageAirCal.Controls.Add(this.wizHeadAirCal);
      this.wizPageAirCal.Dock = System.Windows.Forms.DockStyle.Fill;
      this.wizPageAirCal.FinishPage = true;
      this.wizPageAirCal.Location = new System.Drawing.Point(0, 0);
      this.wizPageAirCal.Name = "wizPageAirCal";
      this.wizPageAirCal.Size = new System.Drawing.Size(508, 496);
      this.wizPageAirCal.TabIndex = 3;
      // 
      // sizerAirCal
      // 
      this.sizerAirCal.Controls.Add(this.lblProgressInfo);
      this.sizerAirCal.Controls.Add(this.pgbCalibration);
      this.sizerAirCal.Controls.Add(this.ipanStepCalibration);
      this.sizerAirCal.Controls.Add(this.tsBrowser);
      this.sizerAirCal.Controls.Add(this.fgResults);
      this.sizerAirCal.Dock = System.Windows.Forms.DockStyle.Fill;
      this.sizerAirCal.GridDefinition = "5.48628428927681:False:True;51.8703241895262:False:False;4.98753117206983:False:True;32.6683291770574:False:False;\t48.4251968503937:False:False;49.2125984251969:False:True;";
      this.sizerAirCal.Location = new System.Drawing.Point(0, 95);
      this.sizerAirCal.Name = "sizerAirCal";
      this.sizerAirCal.Size = new System.Drawing.Size(508, 401);
      this.sizerAirCal.TabIndex = 3;
      this.sizerAirCal.Text = "c1Sizer1";
      // 
      // lblProgressInfo
      // 
      this.lblProgressInfo.Location = new System.Drawing.Point(4, 242);
      this.lblProgressInfo.Name = "lblProgressInfo";
      this.lblProgressInfo.Size = new System.Drawing.Size(246, 20);
      this.lblProgressInfo.TabIndex = 16;
      this.lblProgressInfo.Text = "Progress:";
      this.lblProgressInfo.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      this.lblProgressInfo.Visible = false;
      // 
      // pgbCalibration
      // 
      this.pgbCalibration.Location = new System.Drawing.Point(254, 242);
      this.pgbCalibration.Name = "pgbCalibration";
      this.pgbCalibration.Size = new System.Drawing.Size(250, 20);
      this.pgbCalibration.TabIndex = 15;
      this.pgbCalibration.Visible = false;
      // 
      // ipanStepCalibration
      // 
      this.ipanStepCalibration.AutoSizeElement = C1.Framework.AutoSizeElement.Both;
      this.ipanStepCalibration.CapturedElement = null;
      this.ipanStepCalibration.Font = new System.Drawing.Font("Segoe UI", 9F);
      this.ipanStepCalibration.Items.Add(this.ighCalculatedResults);
      this.ipanStepCalibration.Items.Add(this.lblDensityA);
      this.ipanStepCalibration.Items.Add(this.inbDensityA);
      this.ipanStepCalibration.Items.Add(this.lblDensityAUnit);
      this.ipanStepCalibration.Items.Add(this.lblDensityB);
      this.ipanStepCalibration.Items.Add(this.inbDensityB);
      this.ipanStepCalibration.Items.Add(this.lblDensityBUnit);
      this.ipanStepCalibration.Items.Add(this.butDownload);
      this.ipanStepCalibration.Items.Add(this.ighCheckDensity);
      this.ipanStepCalibration.Items.Add(this.lblDensity);
      this.ipanStepCalibration.Items.Add(this.inbDensity);
      this.ipanStepCalibration.Items.Add(this.lblDensityUnit);
      this.ipanStepCalibration.Items.Add(this.butReadDensity);
      this.ipanStepCalibration.Location = new System.Drawing.Point(4, 266);
      this.ipanStepCalibration.Name = "ipanStepCalibration";
      this.ipanStepCalibration.Size = new System.Drawing.Size(500, 131);
      this.ipanStepCalibration.TabIndex = 14;
      this.ipanStepCalibration.VisualStyle = C1.Win.C1InputPanel.VisualStyle.Custom;
      // 
      // ighCalculatedResults
      // 
      this.ighCalculatedResults.Collapsible = true;
      this.ighCalculatedResults.Name = "ighCalculatedResults";
      this.ighCalculatedResults.Text = "Calculated density coefficients";
      // 
      // lblDensityA
      // 
      this.lblDensityA.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
      this.lblDensityA.Name = "lblDensityA";
      this.lblDensityA.Text = "Density A:";
      this.lblDensityA.Width = 150;
      // 
      // inbDensityA
      // 
      this.inbDensityA.Break = C1.Win.C1InputPanel.BreakType.None;
      this.inbDensityA.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
      this.inbDensityA.Minimum = new decimal(new int[] {
            1000000000,
            0,
            0,
            -2147483648});
      this.inbDensityA.Name = "inbDensityA";
      this.inbDensityA.ShowSpinButtons = false;
      // 
      // lblDensityAUnit
      // 
      this.lblDensityAUnit.Break = C1.Win.C1InputPanel.BreakType.Row;
      this.lblDensityAUnit.Name = "lblDensityAUnit";
      this.lblDensityAUnit.Text = "-";
      this.lblDensityAUnit.Width = 60;
      // 
      // lblDensityB
      // 
      this.lblDensityB.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
      this.lblDensityB.Name = "lblDensityB";
      this.lblDensityB.Text = "Density B:";
      this.lblDensityB.Width = 150;
      // 
      // inbDensityB
      // 
      this.inbDensityB.Break = C1.Win.C1InputPanel.BreakType.None;
      this.inbDensityB.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
      this.inbDensityB.Minimum = new decimal(new int[] {
            1000000000,
            0,
            0,
            -2147483648});
      this.inbDensityB.Name = "inbDensityB";
      this.inbDensityB.ShowSpinButtons = false;
      // 
      // lblDensityBUnit
      // 
      this.lblDensityBUnit.Break = C1.Win.C1InputPanel.BreakType.Column;
      this.lblDensityBUnit.Name = "lblDensityBUnit";
      this.lblDensityBUnit.Text = "kg/m^3";
      this.lblDensityBUnit.Width = 60;
      // 
      // butDownload
      // 
      this.butDownload.Image = global::BrivaNo.Properties.Resources.arrowDown;
      this.butDownload.Name = "butDownload";
      this.butDownload.Text = "Write to transmitter";
      this.butDownload.Width = 150;
      this.butDownload.Click += new System.EventHandler(this.butDownload_Click);
      // 
      // ighCheckDensity
      // 
      this.ighCheckDensity.Collapsible = true;
      this.ighCheckDensity.Name = "ighCheckDensity";
      this.ighCheckDensity.Text = "Check calibrated density";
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
            1000000000,
            0,
            0,
            0});
      this.inbDensity.Minimum = new decimal(new int[] {
            1000000000,
            0,
            0,
            -2147483648});
      this.inbDensity.Name = "inbDensity";
      this.inbDensity.ReadOnly = true;
      this.inbDensity.ShowSpinButtons = false;
      // 
      // lblDensityUnit
      // 
      this.lblDensityUnit.Break = C1.Win.C1InputPanel.BreakType.Column;
      this.lblDensityUnit.Name = "lblDensityUnit";
      this.lblDensityUnit.Text = "kg/m^3";
      this.lblDensityUnit.Width = 60;
      // 
      // butReadDensity
      // 
      this.butReadDensity.Image = global::BrivaNo.Properties.Resources.RefreshDocViewHS;
      this.butReadDensity.Name = "butReadDensity";
      this.butReadDensity.Text = "Refresh density";
      this.butReadDensity.Width = 150;
      this.butReadDensity.Click += new System.EventHandler(this.butReadDensity_Click);
      // 
      // tsBrowser
      // 
      this.tsBrowser.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.tsBrowser.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.butNewCalibration,
            this.butOpen,
            this.butSave,
            this.butSaveAs,
            this.butExport,
            this.butPrint,
            this.toolStripSeparator2,
            this.butStartAir,
            this.butStartWater,
            this.butAbort,
            this.toolStripSeparator1,
            this.lblDuration,
            this.txtDuration,
            this.lblDurationUnit,
            this.toolStripSeparator3,
            this.butMoreDecimals,
            this.butLessDecimals,
            this.butRefresh});
      this.tsBrowser.Location = new System.Drawing.Point(4, 4);
      this.tsBrowser.Name = "tsBrowser";
      this.tsBrowser.Size = new System.Drawing.Size(500, 22);
      this.tsBrowser.TabIndex = 13;
      this.tsBrowser.Text = "toolStrip1";
      // 
      // butNewCalibration
      // 
      this.butNewCalibration.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.butNewCalibration.Image = global::BrivaNo.Properties.Resources.newDoc;
      this.butNewCalibration.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.butNewCalibration.Name = "butNewCalibration";
      this.butNewCalibration.Size = new System.Drawing.Size(23, 19);
      this.butNewCalibration.Click += new System.EventHandler(this.butNewCalibration_Click);
      // 
      // butOpen
      // 
      this.butOpen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.butOpen.Image = global::BrivaNo.Properties.Resources.openHS;
      this.butOpen.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.butOpen.Name = "butOpen";
      this.butOpen.Size = new System.Drawing.Size(23, 19);
      this.butOpen.Click += new System.EventHandler(this.butOpen_Click);
      // 
      // butSave
      // 
      this.butSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.butSave.Image = global::BrivaNo.Properties.Resources.saveHS;
      this.butSave.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.butSave.Name = "butSave";
      this.butSave.Size = new System.Drawing.Size(23, 19);
      this.butSave.Text = "toolStripButton1";
      this.butSave.Click += new System.EventHandler(this.butSave_Click);
      // 
      // butSaveAs
      // 
      this.butSaveAs.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.butSaveAs.Image = global::BrivaNo.Properties.Resources.saveAs;
      this.butSaveAs.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.butSaveAs.Name = "butSaveAs";
      this.butSaveAs.Size = new System.Drawing.Size(23, 19);
      this.butSaveAs.Click += new System.EventHandler(this.butSaveAs_Click);
      // 
      // butExport
      // 
      this.butExport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.butExport.Image = global::BrivaNo.Properties.Resources.Excel;
      this.butExport.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.butExport.Name = "butExport";
      this.butExport.Size = new System.Drawing.Size(23, 19);
      this.butExport.Text = "toolStripButton1";
      this.butExport.Click += new System.EventHandler(this.butExport_Click);
      // 
      // butPrint
      // 
      this.butPrint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.butPrint.Image = global::BrivaNo.Properties.Resources.PrintHS;
      this.butPrint.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.butPrint.Name = "butPrint";
      this.butPrint.Size = new System.Drawing.Size(23, 19);
      this.butPrint.Text = "toolStripButton1";
      // 
      // toolStripSeparator2
      // 
      this.toolStripSeparator2.Name = "toolStripSeparator2";
      this.toolStripSeparator2.Size = new System.Drawing.Size(6, 22);
      // 
      // butStartAir
      // 
      this.butStartAir.Image = global::BrivaNo.Properties.Resources.butStart;
      this.butStartAir.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.butStartAir.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.butStartAir.Name = "butStartAir";
      this.butStartAir.Size = new System.Drawing.Size(42, 19);
      this.butStartAir.Text = "Air";
      this.butStartAir.Click += new System.EventHandler(this.butStartAir_Click);
      // 
      // butStartWater
      // 
      this.butStartWater.Image = global::BrivaNo.Properties.Resources.butStart;
      this.butStartWater.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.butStartWater.Name = "butStartWater";
      this.butStartWater.Size = new System.Drawing.Size(58, 19);
      this.butStartWater.Text = "Water";
      this.butStartWater.Click += new System.EventHandler(this.butStartWater_Click);
      // 
      // butAbort
      // 
      this.butAbort.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.butAbort.Enabled = false;
      this.butAbort.Image = global::BrivaNo.Properties.Resources.error;
      this.butAbort.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.butAbort.Name = "butAbort";
      this.butAbort.Size = new System.Drawing.Size(23, 19);
      this.butAbort.Click += new System.EventHandler(this.butAbort_Click);
      // 
      // toolStripSeparator1
      // 
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      this.toolStripSeparator1.Size = new System.Drawing.Size(6, 22);
      // 
      // lblDuration
      // 
      this.lblDuration.Name = "lblDuration";
      this.lblDuration.Size = new System.Drawing.Size(53, 19);
      this.lblDuration.Text = "Duration";
      // 
      // txtDuration
      // 
      this.txtDuration.Name = "txtDuration";
      this.txtDuration.Size = new System.Drawing.Size(30, 22);
      this.txtDuration.Text = "30";
      // 
      // lblDurationUnit
      // 
      this.lblDurationUnit.Name = "lblDurationUnit";
      this.lblDurationUnit.Size = new System.Drawing.Size(20, 19);
      this.lblDurationUnit.Text = "[s]";
      // 
      // toolStripSeparator3
      // 
      this.toolStripSeparator3.Name = "toolStripSeparator3";
      this.toolStripSeparator3.Size = new System.Drawing.Size(6, 22);
      // 
      // butMoreDecimals
      // 
      this.butMoreDecimals.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.butMoreDecimals.Image = global::BrivaNo.Properties.Resources.increaseDecimals;
      this.butMoreDecimals.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.butMoreDecimals.Name = "butMoreDecimals";
      this.butMoreDecimals.Size = new System.Drawing.Size(23, 19);
      this.butMoreDecimals.Text = "toolStripButton1";
      this.butMoreDecimals.Click += new System.EventHandler(this.butMoreDecimals_Click);
      // 
      // butLessDecimals
      // 
      this.butLessDecimals.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.butLessDecimals.Image = global::BrivaNo.Properties.Resources.decreaseDecimals;
      this.butLessDecimals.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.butLessDecimals.Name = "butLessDecimals";
      this.butLessDecimals.Size = new System.Drawing.Size(23, 19);
      this.butLessDecimals.Text = "toolStripButton2";
      this.butLessDecimals.Click += new System.EventHandler(this.butLessDecimals_Click);
      // 
      // butRefresh
      // 
      this.butRefresh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.butRefresh.Image = global::BrivaNo.Properties.Resources.RefreshDocViewHS;
      this.butRefresh.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.butRefresh.Name = "butRefresh";
      this.butRefresh.Size = new System.Drawing.Size(23, 19);
      this.butRefresh.Text = "toolStripButton1";
      this.butRefresh.Click += new System.EventHandler(this.butRefresh_Click);
      // 
      // fgResults
      // 
      this.fgResults.AllowMerging = C1.Win.C1FlexGrid.AllowMergingEnum.Spill;
      this.fgResults.ColumnInfo = "10,1,0,0,0,95,Columns:";
      this.fgResults.Location = new System.Drawing.Point(4, 30);
      this.fgResults.Name = "fgResults";
      this.fgResults.Rows.DefaultSize = 19;
      this.fgResults.Rows.Fixed = 2;
      this.fgResults.Size = new System.Drawing.Size(500, 208);
      this.fgResults.TabIndex = 4;
      this.fgResults.LeaveEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.fgResults_LeaveEdit);
      this.fgResults.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.fgResults_MouseDoubleClick);
      // 
      // wizHeadAirCal
      // 
      this.wizHeadAirCal.DescriptionText = resources.GetString("wizHeadAirCal.DescriptionText");
      this.wizHeadAirCal.Dock = System.Windows.Forms.DockStyle.Top;
      this.wizHeadAirCal.Image = ((System.Drawing.Image)(resources.GetObject("wizHeadAirCal.Image")));
      this.wizHeadAirCal.Location = new System.Drawing.Point(0, 0);
      this.wizHeadAirCal.Name = "wizHeadAirCal";
      this.wizHeadAirCal.Size = new System.Drawing.Size(508, 95);
      this.wizHeadAirCal.SpaceImageAndText = 4;
      this.wizHeadAirCal.TabIndex = 1;
      this.wizHeadAirCal.TitleText = "Density calibration in air anf water";
      // 
      // wizPageWaterCal
      // 
      this.wizPageWaterCal.Controls.Add(this.wizHeadWaterCal);
      this.wizPageWaterCal.Dock = System.Windows.Forms.DockStyle.Fill;
      this.wizPageWaterCal.FinishPage = false;
      this.wizPageWaterCal.Location = new System.Drawing.Point(0, 0);
      this.wizPageWaterCal.Name = "wizPageWaterCal";
      this.wizPageWaterCal.Size = new System.Drawing.Size(508, 544);
      this.wizPageWaterCal.TabIndex = 4;
      // 
      // wizHeadWaterCal
      // 
      this.wizHeadWaterCal.DescriptionText = "Please make sure that the sensor is full with water, does not contain air bubbles then start the calibration.";
      this.wizHeadWaterCal.Dock = System.Windows.Forms.DockStyle.Top;
      this.wizHeadWaterCal.Image = ((System.Drawing.Image)(resources.GetObject("wizHeadWaterCal.Image")));
      this.wizHeadWaterCal.Location = new System.Drawing.Point(0, 0);
      this.wizHeadWaterCal.Name = "wizHeadWaterCal";
      this.wizHeadWaterCal.Size = new System.Drawing.Size(508, 95);
      this.wizHeadWaterCal.SpaceImageAndText = 4;
      this.wizHeadWaterCal.TabIndex = 2;
      this.wizHeadWaterCal.TitleText = "Density calibration in water";
      // 
      // WSD9FormDensity
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackgroundColor = System.Drawing.Color.FromArgb(246, 246, 246);
      this.ClientSize = new System.Drawing.Size(508, 544);
      this.Controls.Add(this.wizDensityCal);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "WSD9FormDensity";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "WSD9FormDensity";
      this.VisualStyleHolder = C1.Win.C1Ribbon.VisualStyle.Custom;
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.WSD9FormDensity_FormClosing);
      this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.WSD9FormDensity_FormClosed);
      this.Load += new System.EventHandler(this.WSD9FormDensity_Load);
      this.Shown += new System.EventHandler(this.WSD9FormDensity_Shown);
      this.wizDensityCal.ResumeLayout(false);
      this.wizPageStart.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.ipanStepStart)).EndInit();
      this.wizPageAirCal.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.sizerAirCal)).EndInit();
      this.sizerAirCal.ResumeLayout(false);
      this.sizerAirCal.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.ipanStepCalibration)).EndInit();
      this.tsBrowser.ResumeLayout(false);
      this.tsBrowser.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.fgResults)).EndInit();
      this.wizPageWaterCal.ResumeLayout(false);
      this.ResumeLayout(false);

    }

    #endregion

    private WSD9Wizard.Wizard wizDensityCal;
    private WSD9Wizard.WizardPage wizPageStart;
    private WSD9Wizard.WizardPage wizPageAirCal;
    private WSD9Wizard.WizardHeader wizHeadAirCal;
    private WSD9Wizard.WizardHeader wizHeadStart;
    private C1.Win.C1InputPanel.C1InputPanel ipanStepStart;
    private C1.Win.C1InputPanel.InputGroupHeader ighCalInfoDetails;
    private C1.Win.C1InputPanel.InputLabel lblTitle;
    private C1.Win.C1InputPanel.InputTextBox txtTitle;
    private C1.Win.C1InputPanel.InputLabel lblCalibrators;
    private C1.Win.C1InputPanel.InputTextBox txtCalibrators;
    private C1.Win.C1InputPanel.InputLabel lblLaboratory;
    private C1.Win.C1InputPanel.InputTextBox txtLaboratory;
    private C1.Win.C1InputPanel.InputLabel lblCalibratedAt;
    private C1.Win.C1InputPanel.InputDatePicker idpCalibrationDate;
    private C1.Win.C1InputPanel.InputTimePicker itpCalibrationTime;
    private C1.Win.C1InputPanel.InputGroupHeader ighMeterData;
    private C1.Win.C1InputPanel.InputLabel lblSensorSerial;
    private C1.Win.C1InputPanel.InputTextBox txtSensorSerial;
    private C1.Win.C1InputPanel.InputLabel lblTxmSerial;
    private C1.Win.C1InputPanel.InputTextBox txtTxmSerial;
    private C1.Win.C1InputPanel.InputLabel lblAccountNumber;
    private C1.Win.C1InputPanel.InputTextBox txtAccountNumber;
    private C1.Win.C1InputPanel.InputLabel lblSensorMaterial;
    private C1.Win.C1InputPanel.InputComboBox cmbSensorMaterial;
    private C1.Win.C1InputPanel.InputLabel lblDensityDW;
    private C1.Win.C1InputPanel.InputNumericBox inbDensityDW;
    private C1.Win.C1InputPanel.InputLabel lblDensityDWUnit;
    private C1.Win.C1InputPanel.InputLabel lblDensityKT;
    private C1.Win.C1InputPanel.InputNumericBox inbDensityKT;
    private C1.Win.C1Sizer.C1Sizer sizerAirCal;
    private C1.Win.C1FlexGrid.C1FlexGrid fgResults;
    private WSD9Wizard.WizardPage wizPageWaterCal;
    private WSD9Wizard.WizardHeader wizHeadWaterCal;
    private C1.Win.C1InputPanel.C1InputPanel ipanStepCalibration;
    private C1.Win.C1InputPanel.InputGroupHeader ighCalculatedResults;
    private System.Windows.Forms.ToolStrip tsBrowser;
    private System.Windows.Forms.ToolStripButton butNewCalibration;
    private System.Windows.Forms.ToolStripButton butOpen;
    private System.Windows.Forms.ToolStripButton butSaveAs;
    private System.Windows.Forms.ToolStripButton butExport;
    private System.Windows.Forms.ToolStripButton butPrint;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
    private System.Windows.Forms.ToolStripButton butStartAir;
    private System.Windows.Forms.ToolStripButton butStartWater;
    private System.Windows.Forms.ToolStripButton butAbort;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
    private System.Windows.Forms.ToolStripLabel lblDuration;
    private System.Windows.Forms.ToolStripTextBox txtDuration;
    private System.Windows.Forms.ToolStripLabel lblDurationUnit;
    private C1.Win.C1InputPanel.InputLabel lblDensityA;
    private C1.Win.C1InputPanel.InputNumericBox inbDensityA;
    private C1.Win.C1InputPanel.InputLabel lblDensityAUnit;
    private C1.Win.C1InputPanel.InputLabel lblDensityB;
    private C1.Win.C1InputPanel.InputNumericBox inbDensityB;
    private C1.Win.C1InputPanel.InputLabel lblDensityBUnit;
    private C1.Win.C1InputPanel.InputGroupHeader ighCheckDensity;
    private C1.Win.C1InputPanel.InputLabel lblDensity;
    private C1.Win.C1InputPanel.InputNumericBox inbDensity;
    private C1.Win.C1InputPanel.InputLabel lblDensityUnit;
    private C1.Win.C1InputPanel.InputButton butReadDensity;
    private C1.Win.C1InputPanel.InputButton butDownload;
    private System.Windows.Forms.ProgressBar pgbCalibration;
    private System.Windows.Forms.Label lblProgressInfo;
    private System.Windows.Forms.ToolStripButton butSave;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
    private System.Windows.Forms.ToolStripButton butRefresh;
    private System.Windows.Forms.ToolStripButton butMoreDecimals;
    private System.Windows.Forms.ToolStripButton butLessDecimals;
    private C1.Win.C1InputPanel.InputButton butOpenStart;
  }
}
