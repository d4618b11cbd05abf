namespace BrivaNo
{
    partial class WSD9FormEditCalibration
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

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

        private void InitializeComponent()
        {
            this.sizerMisc = new C1.Win.C1Sizer.C1Sizer();
            this.dtabEditor = new C1.Win.C1Command.C1DockingTab();
            this.pageCalInfo = new C1.Win.C1Command.C1DockingTabPage();
            this.ipanCalInfo = new C1.Win.C1InputPanel.C1InputPanel();
            this.grpCalInfoDetails = new C1.Win.C1InputPanel.InputGroupHeader();
            this.lblTile = new C1.Win.C1InputPanel.InputLabel();
            this.txtTitle = new C1.Win.C1InputPanel.InputTextBox();
            this.lblCalibrators = new C1.Win.C1InputPanel.InputLabel();
            this.txtCalibrators = new C1.Win.C1InputPanel.InputTextBox();
            this.lblLaboratory = new C1.Win.C1InputPanel.InputLabel();
            this.txtLaboratory = new C1.Win.C1InputPanel.InputTextBox();
            this.lblAccountNumber = new C1.Win.C1InputPanel.InputLabel();
            this.txtAccountNumber = new C1.Win.C1InputPanel.InputTextBox();
            this.lblWorkNumber = new C1.Win.C1InputPanel.InputLabel();
            this.txtWorkNumber = new C1.Win.C1InputPanel.InputTextBox();
            this.lblCalibrationStartDate = new C1.Win.C1InputPanel.InputLabel();
            this.dtCalibrationStartDate = new C1.Win.C1InputPanel.InputDatePicker();
            this.tmCalibrationStartDate = new C1.Win.C1InputPanel.InputTimePicker();
            this.lblCalibrationEndDate = new C1.Win.C1InputPanel.InputLabel();
            this.dtCalibrationEndDate = new C1.Win.C1InputPanel.InputDatePicker();
            this.tmCalibrationEndDate = new C1.Win.C1InputPanel.InputTimePicker();
            this.grpCalInfoNote = new C1.Win.C1InputPanel.InputGroupHeader();
            this.txtCalInfoNote = new C1.Win.C1InputPanel.InputTextBox();
            this.pageMeterInfo = new C1.Win.C1Command.C1DockingTabPage();
            this.ipanMeterInfo = new C1.Win.C1InputPanel.C1InputPanel();
            this.grpMeterInfoDetails = new C1.Win.C1InputPanel.InputGroupHeader();
            this.lblProductName = new C1.Win.C1InputPanel.InputLabel();
            this.txtProductName = new C1.Win.C1InputPanel.InputTextBox();
            this.lblProductCode = new C1.Win.C1InputPanel.InputLabel();
            this.txtProductCode = new C1.Win.C1InputPanel.InputTextBox();
            this.lblSerialNumber = new C1.Win.C1InputPanel.InputLabel();
            this.txtSerialNumber = new C1.Win.C1InputPanel.InputTextBox();
            this.lblVendor = new C1.Win.C1InputPanel.InputLabel();
            this.txtVendor = new C1.Win.C1InputPanel.InputTextBox();
            this.grpMeterInfo = new C1.Win.C1InputPanel.InputGroupHeader();
            this.lblGhost1 = new C1.Win.C1InputPanel.InputLabel();
            this.chkMeterInfo = new C1.Win.C1InputPanel.InputCheckBox();
            this.lblSensorSize = new C1.Win.C1InputPanel.InputLabel();
            this.cmbSensorSize = new C1.Win.C1InputPanel.InputComboBox();
            this.butSensorSizeEditor = new C1.Win.C1InputPanel.InputButton();
            this.lblMinFlowRate = new C1.Win.C1InputPanel.InputLabel();
            this.inbMinFlowRate = new C1.Win.C1InputPanel.InputNumericBox();
            this.cmbMinFlowRate = new C1.Win.C1InputPanel.InputComboBox();
            this.lblMaxFlowRate = new C1.Win.C1InputPanel.InputLabel();
            this.inbMaxFlowRate = new C1.Win.C1InputPanel.InputNumericBox();
            this.cmbMaxFlowRate = new C1.Win.C1InputPanel.InputComboBox();
            this.lblFlowFactor = new C1.Win.C1InputPanel.InputLabel();
            this.inbFlowFactor = new C1.Win.C1InputPanel.InputNumericBox();
            this.cmbFlowFactor = new C1.Win.C1InputPanel.InputComboBox();
            this.lblMeterFactor = new C1.Win.C1InputPanel.InputLabel();
            this.inbMeterFactor = new C1.Win.C1InputPanel.InputNumericBox();
            this.cmbMeterFactor = new C1.Win.C1InputPanel.InputComboBox();
            this.lblDensityA = new C1.Win.C1InputPanel.InputLabel();
            this.inbDensityA = new C1.Win.C1InputPanel.InputNumericBox();
            this.cmbDensityA = new C1.Win.C1InputPanel.InputComboBox();
            this.lblDensityB = new C1.Win.C1InputPanel.InputLabel();
            this.inbDensityB = new C1.Win.C1InputPanel.InputNumericBox();
            this.cmbDensityB = new C1.Win.C1InputPanel.InputComboBox();
            this.lblDiameter = new C1.Win.C1InputPanel.InputLabel();
            this.inbDiameter = new C1.Win.C1InputPanel.InputNumericBox();
            this.cmbDiameter = new C1.Win.C1InputPanel.InputComboBox();
            this.lblPressureLimit = new C1.Win.C1InputPanel.InputLabel();
            this.inbPressureLimit = new C1.Win.C1InputPanel.InputNumericBox();
            this.cmbPressureLimit = new C1.Win.C1InputPanel.InputComboBox();
            this.lblGhost2 = new C1.Win.C1InputPanel.InputLabel();
            this.butUploadConstants = new C1.Win.C1InputPanel.InputButton();
            this.grpTxmInfoDetails = new C1.Win.C1InputPanel.InputGroupHeader();
            this.lblTxmProductName = new C1.Win.C1InputPanel.InputLabel();
            this.txtTxmProductName = new C1.Win.C1InputPanel.InputTextBox();
            this.lblTxmProductCode = new C1.Win.C1InputPanel.InputLabel();
            this.txtTxmProductCode = new C1.Win.C1InputPanel.InputTextBox();
            this.lblTxmSerialNumber = new C1.Win.C1InputPanel.InputLabel();
            this.txtTxmSerialNumber = new C1.Win.C1InputPanel.InputTextBox();
            this.lblTxmVendor = new C1.Win.C1InputPanel.InputLabel();
            this.txtTxmVendor = new C1.Win.C1InputPanel.InputTextBox();
            this.grpMeterInfoNote = new C1.Win.C1InputPanel.InputGroupHeader();
            this.txtMeterInfoNote = new C1.Win.C1InputPanel.InputTextBox();
            this.pageErrorGraph = new C1.Win.C1Command.C1DockingTabPage();
            this.ipanErrorGraph = new C1.Win.C1InputPanel.C1InputPanel();
            this.grpErrorGraph = new C1.Win.C1InputPanel.InputGroupHeader();
            this.lblErrorLimit = new C1.Win.C1InputPanel.InputLabel();
            this.inbErrorLimit = new C1.Win.C1InputPanel.InputNumericBox();
            this.cmbErrorLimit = new C1.Win.C1InputPanel.InputComboBox();
            this.lblZeroStabilityError = new C1.Win.C1InputPanel.InputLabel();
            this.inbZeroStabilityError = new C1.Win.C1InputPanel.InputNumericBox();
            this.cmbZeroStabilityError = new C1.Win.C1InputPanel.InputComboBox();
            this.lblZeroStabilityErrorNote = new C1.Win.C1InputPanel.InputLabel();
            this.ighErrorGraph = new C1.Win.C1InputPanel.InputGroupHeader();
            this.chkFlowUnitsInErrorGraph = new C1.Win.C1InputPanel.InputCheckBox();
            this.chkShowFFCalPoints = new C1.Win.C1InputPanel.InputCheckBox();
            this.ighCalibrationReport = new C1.Win.C1InputPanel.InputGroupHeader();
            this.chkShowFinishedPoints = new C1.Win.C1InputPanel.InputCheckBox();
            this.butCancel = new C1.Win.C1Input.C1Button();
            this.butOK = new C1.Win.C1Input.C1Button();
            ((System.ComponentModel.ISupportInitialize)(this.sizerMisc)).BeginInit();
            this.sizerMisc.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dtabEditor)).BeginInit();
            this.dtabEditor.SuspendLayout();
            this.pageCalInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ipanCalInfo)).BeginInit();
            this.pageMeterInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ipanMeterInfo)).BeginInit();
            this.pageErrorGraph.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ipanErrorGraph)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.butCancel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.butOK)).BeginInit();
            this.SuspendLayout();
            // 
            // sizerMisc
            // 
            this.sizerMisc.Controls.Add(this.dtabEditor);
            this.sizerMisc.Controls.Add(this.butCancel);
            this.sizerMisc.Controls.Add(this.butOK);
            this.sizerMisc.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sizerMisc.GridDefinition = "94.8324022346369:False:False;3.49162011173184:False:True;\t68.9719626168224:False:False;14.018691588785:False:True;14.018691588785:False:True;";
            this.sizerMisc.Location = new System.Drawing.Point(0, 0);
            this.sizerMisc.Name = "sizerMisc";
            this.sizerMisc.Size = new System.Drawing.Size(535, 716);
            this.sizerMisc.TabIndex = 0;
            this.sizerMisc.Text = "c1Sizer1";
            // 
            // dtabEditor
            // 
            this.dtabEditor.Controls.Add(this.pageCalInfo);
            this.dtabEditor.Controls.Add(this.pageMeterInfo);
            this.dtabEditor.Controls.Add(this.pageErrorGraph);
            this.dtabEditor.Location = new System.Drawing.Point(4, 4);
            this.dtabEditor.Name = "dtabEditor";
            this.dtabEditor.SelectedTabBold = true;
            this.dtabEditor.Size = new System.Drawing.Size(527, 679);
            this.dtabEditor.TabIndex = 15;
            this.dtabEditor.TabsSpacing = 5;
            // 
            // pageCalInfo
            // 
            this.pageCalInfo.Controls.Add(this.ipanCalInfo);
            this.pageCalInfo.Location = new System.Drawing.Point(1, 24);
            this.pageCalInfo.Name = "pageCalInfo";
            this.pageCalInfo.Size = new System.Drawing.Size(525, 654);
            this.pageCalInfo.TabIndex = 0;
            this.pageCalInfo.Text = "Calibration Information";
            // 
            // ipanCalInfo
            // 
            this.ipanCalInfo.AutoSizeElement = C1.Framework.AutoSizeElement.Both;
            this.ipanCalInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ipanCalInfo.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.ipanCalInfo.Items.Add(this.grpCalInfoDetails);
            this.ipanCalInfo.Items.Add(this.lblTile);
            this.ipanCalInfo.Items.Add(this.txtTitle);
            this.ipanCalInfo.Items.Add(this.lblCalibrators);
            this.ipanCalInfo.Items.Add(this.txtCalibrators);
            this.ipanCalInfo.Items.Add(this.lblLaboratory);
            this.ipanCalInfo.Items.Add(this.txtLaboratory);
            this.ipanCalInfo.Items.Add(this.lblAccountNumber);
            this.ipanCalInfo.Items.Add(this.txtAccountNumber);
            this.ipanCalInfo.Items.Add(this.lblWorkNumber);
            this.ipanCalInfo.Items.Add(this.txtWorkNumber);
            this.ipanCalInfo.Items.Add(this.lblCalibrationStartDate);
            this.ipanCalInfo.Items.Add(this.dtCalibrationStartDate);
            this.ipanCalInfo.Items.Add(this.tmCalibrationStartDate);
            this.ipanCalInfo.Items.Add(this.lblCalibrationEndDate);
            this.ipanCalInfo.Items.Add(this.dtCalibrationEndDate);
            this.ipanCalInfo.Items.Add(this.tmCalibrationEndDate);
            this.ipanCalInfo.Items.Add(this.grpCalInfoNote);
            this.ipanCalInfo.Items.Add(this.txtCalInfoNote);
            this.ipanCalInfo.Location = new System.Drawing.Point(0, 0);
            this.ipanCalInfo.Name = "ipanCalInfo";
            this.ipanCalInfo.Size = new System.Drawing.Size(525, 654);
            this.ipanCalInfo.TabIndex = 0;
            this.ipanCalInfo.VisualStyle = C1.Win.C1InputPanel.VisualStyle.Custom;
            // 
            // grpCalInfoDetails
            // 
            this.grpCalInfoDetails.Collapsible = true;
            this.grpCalInfoDetails.Name = "grpCalInfoDetails";
            this.grpCalInfoDetails.Text = "Details of calibration";
            // 
            // lblTile
            // 
            this.lblTile.Break = C1.Win.C1InputPanel.BreakType.Row;
            this.lblTile.Name = "lblTile";
            this.lblTile.Text = "Title of calibration:";
            // 
            // txtTitle
            // 
            this.txtTitle.AcceptsReturn = true;
            this.txtTitle.AcceptsTab = true;
            this.txtTitle.Height = 50;
            this.txtTitle.MaxLength = 4096;
            this.txtTitle.Multiline = true;
            this.txtTitle.Name = "txtTitle";
            this.txtTitle.VerticalAlign = C1.Win.C1InputPanel.InputContentAlignment.Spread;
            this.txtTitle.Width = 500;
            // 
            // lblCalibrators
            // 
            this.lblCalibrators.Break = C1.Win.C1InputPanel.BreakType.Row;
            this.lblCalibrators.Name = "lblCalibrators";
            this.lblCalibrators.Text = "Calibrated by:";
            // 
            // txtCalibrators
            // 
            this.txtCalibrators.AcceptsReturn = true;
            this.txtCalibrators.AcceptsTab = true;
            this.txtCalibrators.Height = 50;
            this.txtCalibrators.MaxLength = 4096;
            this.txtCalibrators.Multiline = true;
            this.txtCalibrators.Name = "txtCalibrators";
            this.txtCalibrators.VerticalAlign = C1.Win.C1InputPanel.InputContentAlignment.Spread;
            this.txtCalibrators.Width = 500;
            // 
            // lblLaboratory
            // 
            this.lblLaboratory.Break = C1.Win.C1InputPanel.BreakType.Row;
            this.lblLaboratory.Name = "lblLaboratory";
            this.lblLaboratory.Text = "Calibration laboratory:";
            // 
            // txtLaboratory
            // 
            this.txtLaboratory.AcceptsReturn = true;
            this.txtLaboratory.AcceptsTab = true;
            this.txtLaboratory.Height = 50;
            this.txtLaboratory.MaxLength = 4096;
            this.txtLaboratory.Multiline = true;
            this.txtLaboratory.Name = "txtLaboratory";
            this.txtLaboratory.VerticalAlign = C1.Win.C1InputPanel.InputContentAlignment.Spread;
            this.txtLaboratory.Width = 500;
            // 
            // lblAccountNumber
            // 
            this.lblAccountNumber.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Center;
            this.lblAccountNumber.Name = "lblAccountNumber";
            this.lblAccountNumber.Text = "Account number:";
            this.lblAccountNumber.Width = 150;
            // 
            // txtAccountNumber
            // 
            this.txtAccountNumber.Name = "txtAccountNumber";
            this.txtAccountNumber.Width = 346;
            // 
            // lblWorkNumber
            // 
            this.lblWorkNumber.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Center;
            this.lblWorkNumber.Name = "lblWorkNumber";
            this.lblWorkNumber.Text = "Account number:";
            this.lblWorkNumber.Width = 150;
            // 
            // txtWorkNumber
            // 
            this.txtWorkNumber.Name = "txtWorkNumber";
            this.txtWorkNumber.Width = 346;
            // 
            // lblCalibrationStartDate
            // 
            this.lblCalibrationStartDate.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Center;
            this.lblCalibrationStartDate.Name = "lblCalibrationStartDate";
            this.lblCalibrationStartDate.Text = "Started at:";
            this.lblCalibrationStartDate.Width = 150;
            // 
            // dtCalibrationStartDate
            // 
            this.dtCalibrationStartDate.Break = C1.Win.C1InputPanel.BreakType.None;
            this.dtCalibrationStartDate.Name = "dtCalibrationStartDate";
            this.dtCalibrationStartDate.Width = 200;
            // 
            // tmCalibrationStartDate
            // 
            this.tmCalibrationStartDate.Name = "tmCalibrationStartDate";
            // 
            // lblCalibrationEndDate
            // 
            this.lblCalibrationEndDate.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Center;
            this.lblCalibrationEndDate.Name = "lblCalibrationEndDate";
            this.lblCalibrationEndDate.Text = "Finished at:";
            this.lblCalibrationEndDate.Width = 150;
            // 
            // dtCalibrationEndDate
            // 
            this.dtCalibrationEndDate.Break = C1.Win.C1InputPanel.BreakType.None;
            this.dtCalibrationEndDate.Name = "dtCalibrationEndDate";
            this.dtCalibrationEndDate.Width = 200;
            // 
            // tmCalibrationEndDate
            // 
            this.tmCalibrationEndDate.Name = "tmCalibrationEndDate";
            // 
            // grpCalInfoNote
            // 
            this.grpCalInfoNote.Collapsible = true;
            this.grpCalInfoNote.Name = "grpCalInfoNote";
            this.grpCalInfoNote.Text = "Note";
            // 
            // txtCalInfoNote
            // 
            this.txtCalInfoNote.AcceptsReturn = true;
            this.txtCalInfoNote.AcceptsTab = true;
            this.txtCalInfoNote.Height = 236;
            this.txtCalInfoNote.MaxLength = 4096;
            this.txtCalInfoNote.Multiline = true;
            this.txtCalInfoNote.Name = "txtCalInfoNote";
            this.txtCalInfoNote.VerticalAlign = C1.Win.C1InputPanel.InputContentAlignment.Spread;
            this.txtCalInfoNote.Width = 500;
            // 
            // pageMeterInfo
            // 
            this.pageMeterInfo.Controls.Add(this.ipanMeterInfo);
            this.pageMeterInfo.Location = new System.Drawing.Point(1, 24);
            this.pageMeterInfo.Name = "pageMeterInfo";
            this.pageMeterInfo.Size = new System.Drawing.Size(525, 654);
            this.pageMeterInfo.TabIndex = 1;
            this.pageMeterInfo.Text = "Calibrated Meter";
            // 
            // ipanMeterInfo
            // 
            this.ipanMeterInfo.AutoSizeElement = C1.Framework.AutoSizeElement.Both;
            this.ipanMeterInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ipanMeterInfo.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.ipanMeterInfo.Items.Add(this.grpMeterInfoDetails);
            this.ipanMeterInfo.Items.Add(this.lblProductName);
            this.ipanMeterInfo.Items.Add(this.txtProductName);
            this.ipanMeterInfo.Items.Add(this.lblProductCode);
            this.ipanMeterInfo.Items.Add(this.txtProductCode);
            this.ipanMeterInfo.Items.Add(this.lblSerialNumber);
            this.ipanMeterInfo.Items.Add(this.txtSerialNumber);
            this.ipanMeterInfo.Items.Add(this.lblVendor);
            this.ipanMeterInfo.Items.Add(this.txtVendor);
            this.ipanMeterInfo.Items.Add(this.grpMeterInfo);
            this.ipanMeterInfo.Items.Add(this.lblGhost1);
            this.ipanMeterInfo.Items.Add(this.chkMeterInfo);
            this.ipanMeterInfo.Items.Add(this.lblSensorSize);
            this.ipanMeterInfo.Items.Add(this.cmbSensorSize);
            this.ipanMeterInfo.Items.Add(this.butSensorSizeEditor);
            this.ipanMeterInfo.Items.Add(this.lblMinFlowRate);
            this.ipanMeterInfo.Items.Add(this.inbMinFlowRate);
            this.ipanMeterInfo.Items.Add(this.cmbMinFlowRate);
            this.ipanMeterInfo.Items.Add(this.lblMaxFlowRate);
            this.ipanMeterInfo.Items.Add(this.inbMaxFlowRate);
            this.ipanMeterInfo.Items.Add(this.cmbMaxFlowRate);
            this.ipanMeterInfo.Items.Add(this.lblFlowFactor);
            this.ipanMeterInfo.Items.Add(this.inbFlowFactor);
            this.ipanMeterInfo.Items.Add(this.cmbFlowFactor);
            this.ipanMeterInfo.Items.Add(this.lblMeterFactor);
            this.ipanMeterInfo.Items.Add(this.inbMeterFactor);
            this.ipanMeterInfo.Items.Add(this.cmbMeterFactor);
            this.ipanMeterInfo.Items.Add(this.lblDensityA);
            this.ipanMeterInfo.Items.Add(this.inbDensityA);
            this.ipanMeterInfo.Items.Add(this.cmbDensityA);
            this.ipanMeterInfo.Items.Add(this.lblDensityB);
            this.ipanMeterInfo.Items.Add(this.inbDensityB);
            this.ipanMeterInfo.Items.Add(this.cmbDensityB);
            this.ipanMeterInfo.Items.Add(this.lblDiameter);
            this.ipanMeterInfo.Items.Add(this.inbDiameter);
            this.ipanMeterInfo.Items.Add(this.cmbDiameter);
            this.ipanMeterInfo.Items.Add(this.lblPressureLimit);
            this.ipanMeterInfo.Items.Add(this.inbPressureLimit);
            this.ipanMeterInfo.Items.Add(this.cmbPressureLimit);
            this.ipanMeterInfo.Items.Add(this.lblGhost2);
            this.ipanMeterInfo.Items.Add(this.butUploadConstants);
            this.ipanMeterInfo.Items.Add(this.grpTxmInfoDetails);
            this.ipanMeterInfo.Items.Add(this.lblTxmProductName);
            this.ipanMeterInfo.Items.Add(this.txtTxmProductName);
            this.ipanMeterInfo.Items.Add(this.lblTxmProductCode);
            this.ipanMeterInfo.Items.Add(this.txtTxmProductCode);
            this.ipanMeterInfo.Items.Add(this.lblTxmSerialNumber);
            this.ipanMeterInfo.Items.Add(this.txtTxmSerialNumber);
            this.ipanMeterInfo.Items.Add(this.lblTxmVendor);
            this.ipanMeterInfo.Items.Add(this.txtTxmVendor);
            this.ipanMeterInfo.Items.Add(this.grpMeterInfoNote);
            this.ipanMeterInfo.Items.Add(this.txtMeterInfoNote);
            this.ipanMeterInfo.Location = new System.Drawing.Point(0, 0);
            this.ipanMeterInfo.Name = "ipanMeterInfo";
            this.ipanMeterInfo.Size = new System.Drawing.Size(525, 654);
            this.ipanMeterInfo.TabIndex = 0;
            // 
            // grpMeterInfoDetails
            // 
            this.grpMeterInfoDetails.Collapsible = true;
            this.grpMeterInfoDetails.Name = "grpMeterInfoDetails";
            this.grpMeterInfoDetails.Text = "Product info";
            // 
            // lblProductName
            // 
            this.lblProductName.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Center;
            this.lblProductName.Name = "lblProductName";
            this.lblProductName.Text = "Product name:";
            this.lblProductName.Width = 150;
            // 
            // txtProductName
            // 
            this.txtProductName.Name = "txtProductName";
            this.txtProductName.Width = 346;
            // 
            // lblProductCode
            // 
            this.lblProductCode.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Center;
            this.lblProductCode.Name = "lblProductCode";
            this.lblProductCode.Text = "Product code:";
            this.lblProductCode.Width = 150;
            // 
            // txtProductCode
            // 
            this.txtProductCode.Name = "txtProductCode";
            this.txtProductCode.Width = 346;
            // 
            // lblSerialNumber
            // 
            this.lblSerialNumber.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Center;
            this.lblSerialNumber.Name = "lblSerialNumber";
            this.lblSerialNumber.Text = "Serial number:";
            this.lblSerialNumber.Width = 150;
            // 
            // txtSerialNumber
            // 
            this.txtSerialNumber.Name = "txtSerialNumber";
            this.txtSerialNumber.Width = 346;
            // 
            // lblVendor
            // 
            this.lblVendor.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Center;
            this.lblVendor.Name = "lblVendor";
            this.lblVendor.Text = "Vendor:";
            this.lblVendor.Width = 150;
            // 
            // txtVendor
            // 
            this.txtVendor.Name = "txtVendor";
            this.txtVendor.Width = 346;
            // 
            // grpMeterInfo
            // 
            this.grpMeterInfo.Collapsible = true;
            this.grpMeterInfo.Name = "grpMeterInfo";
            this.grpMeterInfo.Text = "Meter info";
            // 
            // lblGhost1
            // 
            this.lblGhost1.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Center;
            this.lblGhost1.Name = "lblGhost1";
            this.lblGhost1.Width = 150;
            // 
            // chkMeterInfo
            // 
            this.chkMeterInfo.Name = "chkMeterInfo";
            this.chkMeterInfo.Text = "Write protected";
            this.chkMeterInfo.CheckedChanged += new System.EventHandler(this.chkMeterInfo_CheckedChanged);
            // 
            // lblSensorSize
            // 
            this.lblSensorSize.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Center;
            this.lblSensorSize.Name = "lblSensorSize";
            this.lblSensorSize.Text = "Sensor size:";
            this.lblSensorSize.Width = 150;
            // 
            // cmbSensorSize
            // 
            this.cmbSensorSize.Break = C1.Win.C1InputPanel.BreakType.None;
            this.cmbSensorSize.Name = "cmbSensorSize";
            this.cmbSensorSize.Width = 224;
            this.cmbSensorSize.ChangeCommitted += new System.EventHandler(this.cmbSensorSize_ChangeCommitted);
            // 
            // butSensorSizeEditor
            // 
            this.butSensorSizeEditor.Image = global::BrivaNo.Properties.Resources.EditTableHS;
            this.butSensorSizeEditor.Name = "butSensorSizeEditor";
            this.butSensorSizeEditor.TabStop = false;
            this.butSensorSizeEditor.ToolTipText = "Sensor size editor";
            this.butSensorSizeEditor.Click += new System.EventHandler(this.butSensorSizeEditor_Click);
            // 
            // lblMinFlowRate
            // 
            this.lblMinFlowRate.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Center;
            this.lblMinFlowRate.Name = "lblMinFlowRate";
            this.lblMinFlowRate.Text = "Flow rate minimum:";
            this.lblMinFlowRate.Width = 150;
            // 
            // inbMinFlowRate
            // 
            this.inbMinFlowRate.Break = C1.Win.C1InputPanel.BreakType.None;
            this.inbMinFlowRate.Name = "inbMinFlowRate";
            this.inbMinFlowRate.ShowSpinButtons = false;
            this.inbMinFlowRate.Width = 120;
            // 
            // cmbMinFlowRate
            // 
            this.cmbMinFlowRate.Name = "cmbMinFlowRate";
            // 
            // lblMaxFlowRate
            // 
            this.lblMaxFlowRate.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Center;
            this.lblMaxFlowRate.Name = "lblMaxFlowRate";
            this.lblMaxFlowRate.Text = "Flow rate maximum:";
            this.lblMaxFlowRate.Width = 150;
            // 
            // inbMaxFlowRate
            // 
            this.inbMaxFlowRate.Break = C1.Win.C1InputPanel.BreakType.None;
            this.inbMaxFlowRate.Name = "inbMaxFlowRate";
            this.inbMaxFlowRate.ShowSpinButtons = false;
            this.inbMaxFlowRate.Width = 120;
            // 
            // cmbMaxFlowRate
            // 
            this.cmbMaxFlowRate.Name = "cmbMaxFlowRate";
            // 
            // lblFlowFactor
            // 
            this.lblFlowFactor.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Center;
            this.lblFlowFactor.Name = "lblFlowFactor";
            this.lblFlowFactor.Text = "Flow factor:";
            this.lblFlowFactor.Width = 150;
            // 
            // inbFlowFactor
            // 
            this.inbFlowFactor.Break = C1.Win.C1InputPanel.BreakType.None;
            this.inbFlowFactor.Name = "inbFlowFactor";
            this.inbFlowFactor.ShowSpinButtons = false;
            this.inbFlowFactor.Width = 120;
            // 
            // cmbFlowFactor
            // 
            this.cmbFlowFactor.Name = "cmbFlowFactor";
            // 
            // lblMeterFactor
            // 
            this.lblMeterFactor.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Center;
            this.lblMeterFactor.Name = "lblMeterFactor";
            this.lblMeterFactor.Text = "Meter factor:";
            this.lblMeterFactor.Width = 150;
            // 
            // inbMeterFactor
            // 
            this.inbMeterFactor.Break = C1.Win.C1InputPanel.BreakType.None;
            this.inbMeterFactor.Name = "inbMeterFactor";
            this.inbMeterFactor.ShowSpinButtons = false;
            this.inbMeterFactor.Width = 120;
            // 
            // cmbMeterFactor
            // 
            this.cmbMeterFactor.Name = "cmbMeterFactor";
            // 
            // lblDensityA
            // 
            this.lblDensityA.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Center;
            this.lblDensityA.Name = "lblDensityA";
            this.lblDensityA.Text = "Density alpha:";
            this.lblDensityA.Width = 150;
            // 
            // inbDensityA
            // 
            this.inbDensityA.Break = C1.Win.C1InputPanel.BreakType.None;
            this.inbDensityA.Name = "inbDensityA";
            this.inbDensityA.ShowSpinButtons = false;
            this.inbDensityA.Width = 120;
            // 
            // cmbDensityA
            // 
            this.cmbDensityA.Name = "cmbDensityA";
            // 
            // lblDensityB
            // 
            this.lblDensityB.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Center;
            this.lblDensityB.Name = "lblDensityB";
            this.lblDensityB.Text = "Density beta:";
            this.lblDensityB.Width = 150;
            // 
            // inbDensityB
            // 
            this.inbDensityB.Break = C1.Win.C1InputPanel.BreakType.None;
            this.inbDensityB.Name = "inbDensityB";
            this.inbDensityB.ShowSpinButtons = false;
            this.inbDensityB.Width = 120;
            // 
            // cmbDensityB
            // 
            this.cmbDensityB.Name = "cmbDensityB";
            // 
            // lblDiameter
            // 
            this.lblDiameter.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Center;
            this.lblDiameter.Name = "lblDiameter";
            this.lblDiameter.Text = "Diameter:";
            this.lblDiameter.Width = 150;
            // 
            // inbDiameter
            // 
            this.inbDiameter.Break = C1.Win.C1InputPanel.BreakType.None;
            this.inbDiameter.Name = "inbDiameter";
            this.inbDiameter.ShowSpinButtons = false;
            this.inbDiameter.Width = 120;
            // 
            // cmbDiameter
            // 
            this.cmbDiameter.Name = "cmbDiameter";
            // 
            // lblPressureLimit
            // 
            this.lblPressureLimit.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Center;
            this.lblPressureLimit.Name = "lblPressureLimit";
            this.lblPressureLimit.Text = "Pressure limit:";
            this.lblPressureLimit.Width = 150;
            // 
            // inbPressureLimit
            // 
            this.inbPressureLimit.Break = C1.Win.C1InputPanel.BreakType.None;
            this.inbPressureLimit.Name = "inbPressureLimit";
            this.inbPressureLimit.ShowSpinButtons = false;
            this.inbPressureLimit.Width = 120;
            // 
            // cmbPressureLimit
            // 
            this.cmbPressureLimit.Name = "cmbPressureLimit";
            // 
            // lblGhost2
            // 
            this.lblGhost2.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Center;
            this.lblGhost2.Name = "lblGhost2";
            this.lblGhost2.Width = 150;
            // 
            // butUploadConstants
            // 
            this.butUploadConstants.Image = global::BrivaNo.Properties.Resources.arrowRight;
            this.butUploadConstants.Name = "butUploadConstants";
            this.butUploadConstants.TabStop = false;
            this.butUploadConstants.Text = "Upload constants";
            this.butUploadConstants.ToolTipText = "Uploads current sensor data from transmitter";
            this.butUploadConstants.Width = 224;
            this.butUploadConstants.Click += new System.EventHandler(this.butUploadConstants_Click);
            // 
            // grpTxmInfoDetails
            // 
            this.grpTxmInfoDetails.Collapsible = true;
            this.grpTxmInfoDetails.Name = "grpTxmInfoDetails";
            this.grpTxmInfoDetails.Text = "Transmitter info";
            // 
            // lblTxmProductName
            // 
            this.lblTxmProductName.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Center;
            this.lblTxmProductName.Name = "lblTxmProductName";
            this.lblTxmProductName.Text = "Product name:";
            this.lblTxmProductName.Width = 150;
            // 
            // txtTxmProductName
            // 
            this.txtTxmProductName.Name = "txtTxmProductName";
            this.txtTxmProductName.Width = 346;
            // 
            // lblTxmProductCode
            // 
            this.lblTxmProductCode.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Center;
            this.lblTxmProductCode.Name = "lblTxmProductCode";
            this.lblTxmProductCode.Text = "Product code:";
            this.lblTxmProductCode.Width = 150;
            // 
            // txtTxmProductCode
            // 
            this.txtTxmProductCode.Name = "txtTxmProductCode";
            this.txtTxmProductCode.Width = 346;
            // 
            // lblTxmSerialNumber
            // 
            this.lblTxmSerialNumber.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Center;
            this.lblTxmSerialNumber.Name = "lblTxmSerialNumber";
            this.lblTxmSerialNumber.Text = "Serial number:";
            this.lblTxmSerialNumber.Width = 150;
            // 
            // txtTxmSerialNumber
            // 
            this.txtTxmSerialNumber.Name = "txtTxmSerialNumber";
            this.txtTxmSerialNumber.Width = 346;
            // 
            // lblTxmVendor
            // 
            this.lblTxmVendor.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Center;
            this.lblTxmVendor.Name = "lblTxmVendor";
            this.lblTxmVendor.Text = "Product code:";
            this.lblTxmVendor.Width = 150;
            // 
            // txtTxmVendor
            // 
            this.txtTxmVendor.Name = "txtTxmVendor";
            this.txtTxmVendor.Width = 346;
            // 
            // grpMeterInfoNote
            // 
            this.grpMeterInfoNote.Collapsible = true;
            this.grpMeterInfoNote.Name = "grpMeterInfoNote";
            this.grpMeterInfoNote.Text = "Note:";
            // 
            // txtMeterInfoNote
            // 
            this.txtMeterInfoNote.AcceptsReturn = true;
            this.txtMeterInfoNote.AcceptsTab = true;
            this.txtMeterInfoNote.Height = 55;
            this.txtMeterInfoNote.MaxLength = 4096;
            this.txtMeterInfoNote.Multiline = true;
            this.txtMeterInfoNote.Name = "txtMeterInfoNote";
            this.txtMeterInfoNote.VerticalAlign = C1.Win.C1InputPanel.InputContentAlignment.Spread;
            this.txtMeterInfoNote.Width = 500;
            // 
            // pageErrorGraph
            // 
            this.pageErrorGraph.Controls.Add(this.ipanErrorGraph);
            this.pageErrorGraph.Location = new System.Drawing.Point(1, 24);
            this.pageErrorGraph.Name = "pageErrorGraph";
            this.pageErrorGraph.Size = new System.Drawing.Size(525, 654);
            this.pageErrorGraph.TabIndex = 2;
            this.pageErrorGraph.Text = "Meter Error Graph";
            // 
            // ipanErrorGraph
            // 
            this.ipanErrorGraph.AutoSizeElement = C1.Framework.AutoSizeElement.Both;
            this.ipanErrorGraph.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ipanErrorGraph.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.ipanErrorGraph.Items.Add(this.grpErrorGraph);
            this.ipanErrorGraph.Items.Add(this.lblErrorLimit);
            this.ipanErrorGraph.Items.Add(this.inbErrorLimit);
            this.ipanErrorGraph.Items.Add(this.cmbErrorLimit);
            this.ipanErrorGraph.Items.Add(this.lblZeroStabilityError);
            this.ipanErrorGraph.Items.Add(this.inbZeroStabilityError);
            this.ipanErrorGraph.Items.Add(this.cmbZeroStabilityError);
            this.ipanErrorGraph.Items.Add(this.lblZeroStabilityErrorNote);
            this.ipanErrorGraph.Items.Add(this.ighErrorGraph);
            this.ipanErrorGraph.Items.Add(this.chkFlowUnitsInErrorGraph);
            this.ipanErrorGraph.Items.Add(this.chkShowFFCalPoints);
            this.ipanErrorGraph.Items.Add(this.ighCalibrationReport);
            this.ipanErrorGraph.Items.Add(this.chkShowFinishedPoints);
            this.ipanErrorGraph.Location = new System.Drawing.Point(0, 0);
            this.ipanErrorGraph.Name = "ipanErrorGraph";
            this.ipanErrorGraph.Size = new System.Drawing.Size(525, 654);
            this.ipanErrorGraph.TabIndex = 0;
            this.ipanErrorGraph.VisualStyle = C1.Win.C1InputPanel.VisualStyle.Office2010Black;
            // 
            // grpErrorGraph
            // 
            this.grpErrorGraph.Collapsible = true;
            this.grpErrorGraph.Name = "grpErrorGraph";
            this.grpErrorGraph.Text = "Error calculation";
            // 
            // lblErrorLimit
            // 
            this.lblErrorLimit.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Center;
            this.lblErrorLimit.Name = "lblErrorLimit";
            this.lblErrorLimit.Text = "Error limit:";
            this.lblErrorLimit.Width = 150;
            // 
            // inbErrorLimit
            // 
            this.inbErrorLimit.Break = C1.Win.C1InputPanel.BreakType.None;
            this.inbErrorLimit.Name = "inbErrorLimit";
            this.inbErrorLimit.ShowSpinButtons = false;
            this.inbErrorLimit.Width = 120;
            // 
            // cmbErrorLimit
            // 
            this.cmbErrorLimit.Name = "cmbErrorLimit";
            // 
            // lblZeroStabilityError
            // 
            this.lblZeroStabilityError.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Center;
            this.lblZeroStabilityError.Name = "lblZeroStabilityError";
            this.lblZeroStabilityError.Text = "Zero stability error:";
            this.lblZeroStabilityError.Width = 150;
            // 
            // inbZeroStabilityError
            // 
            this.inbZeroStabilityError.Break = C1.Win.C1InputPanel.BreakType.None;
            this.inbZeroStabilityError.Name = "inbZeroStabilityError";
            this.inbZeroStabilityError.ShowSpinButtons = false;
            this.inbZeroStabilityError.Width = 120;
            // 
            // cmbZeroStabilityError
            // 
            this.cmbZeroStabilityError.Break = C1.Win.C1InputPanel.BreakType.None;
            this.cmbZeroStabilityError.Name = "cmbZeroStabilityError";
            // 
            // lblZeroStabilityErrorNote
            // 
            this.lblZeroStabilityErrorNote.Break = C1.Win.C1InputPanel.BreakType.Row;
            this.lblZeroStabilityErrorNote.Name = "lblZeroStabilityErrorNote";
            this.lblZeroStabilityErrorNote.Text = "of Flow Maximum";
            // 
            // ighErrorGraph
            // 
            this.ighErrorGraph.Collapsible = true;
            this.ighErrorGraph.Name = "ighErrorGraph";
            this.ighErrorGraph.Text = "Error graph";
            // 
            // chkFlowUnitsInErrorGraph
            // 
            this.chkFlowUnitsInErrorGraph.Name = "chkFlowUnitsInErrorGraph";
            this.chkFlowUnitsInErrorGraph.Text = "Show absolute flow rate on Error Graph";
            // 
            // chkShowFFCalPoints
            // 
            this.chkShowFFCalPoints.Name = "chkShowFFCalPoints";
            this.chkShowFFCalPoints.Text = "Show Flow Factor calibration points in Error Graph";
            // 
            // ighCalibrationReport
            // 
            this.ighCalibrationReport.Collapsible = true;
            this.ighCalibrationReport.Name = "ighCalibrationReport";
            this.ighCalibrationReport.Text = "Calibration report";
            // 
            // chkShowFinishedPoints
            // 
            this.chkShowFinishedPoints.Name = "chkShowFinishedPoints";
            this.chkShowFinishedPoints.Text = "Show details of finished measurements only ";
            // 
            // butCancel
            // 
            this.butCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.butCancel.Location = new System.Drawing.Point(456, 687);
            this.butCancel.Name = "butCancel";
            this.butCancel.Size = new System.Drawing.Size(75, 25);
            this.butCancel.TabIndex = 14;
            this.butCancel.Text = "Cancel";
            this.butCancel.UseVisualStyleBackColor = true;
            this.butCancel.Click += new System.EventHandler(this.butCancel_Click);
            // 
            // butOK
            // 
            this.butOK.Location = new System.Drawing.Point(377, 687);
            this.butOK.Name = "butOK";
            this.butOK.Size = new System.Drawing.Size(75, 25);
            this.butOK.TabIndex = 13;
            this.butOK.Text = "OK";
            this.butOK.UseVisualStyleBackColor = true;
            this.butOK.Click += new System.EventHandler(this.butOK_Click);
            // 
            // WSD9FormEditCalibration
            // 
            this.AcceptButton = this.butOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(246)))), ((int)(((byte)(246)))));
            this.CancelButton = this.butCancel;
            this.ClientSize = new System.Drawing.Size(535, 716);
            this.Controls.Add(this.sizerMisc);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WSD9FormEditCalibration";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "WSD9FormEditCalibration";
            this.VisualStyleHolder = C1.Win.C1Ribbon.VisualStyle.Custom;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.WSD9FormEditCalibration_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.WSD9FormEditCalibration_FormClosed);
            this.Load += new System.EventHandler(this.WSD9FormEditCalibration_Load);
            ((System.ComponentModel.ISupportInitialize)(this.sizerMisc)).EndInit();
            this.sizerMisc.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dtabEditor)).EndInit();
            this.dtabEditor.ResumeLayout(false);
            this.pageCalInfo.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ipanCalInfo)).EndInit();
            this.pageMeterInfo.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ipanMeterInfo)).EndInit();
            this.pageErrorGraph.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ipanErrorGraph)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.butCancel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.butOK)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private C1.Win.C1Sizer.C1Sizer sizerMisc;
        private C1.Win.C1Command.C1DockingTab dtabEditor;
        private C1.Win.C1Command.C1DockingTabPage pageCalInfo;
        private C1.Win.C1Input.C1Button butCancel;
        private C1.Win.C1Input.C1Button butOK;
        private C1.Win.C1InputPanel.C1InputPanel ipanCalInfo;
        private C1.Win.C1InputPanel.InputGroupHeader grpCalInfoDetails;
        private C1.Win.C1InputPanel.InputLabel lblTile;
        private C1.Win.C1InputPanel.InputTextBox txtTitle;
        private C1.Win.C1Command.C1DockingTabPage pageMeterInfo;
        private C1.Win.C1InputPanel.InputLabel lblCalibrators;
        private C1.Win.C1InputPanel.InputTextBox txtCalibrators;
        private C1.Win.C1InputPanel.InputLabel lblLaboratory;
        private C1.Win.C1InputPanel.InputTextBox txtLaboratory;
        private C1.Win.C1InputPanel.InputLabel lblAccountNumber;
        private C1.Win.C1InputPanel.InputTextBox txtAccountNumber;
        private C1.Win.C1InputPanel.InputLabel lblWorkNumber;
        private C1.Win.C1InputPanel.InputTextBox txtWorkNumber;
        private C1.Win.C1InputPanel.InputLabel lblCalibrationStartDate;
        private C1.Win.C1InputPanel.InputDatePicker dtCalibrationStartDate;
        private C1.Win.C1InputPanel.InputTimePicker tmCalibrationStartDate;
        private C1.Win.C1InputPanel.InputLabel lblCalibrationEndDate;
        private C1.Win.C1InputPanel.InputDatePicker dtCalibrationEndDate;
        private C1.Win.C1InputPanel.InputTimePicker tmCalibrationEndDate;
        private C1.Win.C1InputPanel.InputTextBox txtCalInfoNote;
        private C1.Win.C1InputPanel.C1InputPanel ipanMeterInfo;
        private C1.Win.C1InputPanel.InputGroupHeader grpMeterInfoDetails;
        private C1.Win.C1InputPanel.InputLabel lblProductName;
        private C1.Win.C1InputPanel.InputTextBox txtProductName;
        private C1.Win.C1InputPanel.InputLabel lblProductCode;
        private C1.Win.C1InputPanel.InputTextBox txtProductCode;
        private C1.Win.C1InputPanel.InputLabel lblSerialNumber;
        private C1.Win.C1InputPanel.InputTextBox txtSerialNumber;
        private C1.Win.C1InputPanel.InputLabel lblVendor;
        private C1.Win.C1InputPanel.InputTextBox txtVendor;
        private C1.Win.C1InputPanel.InputGroupHeader grpMeterInfo;
        private C1.Win.C1InputPanel.InputLabel lblMinFlowRate;
        private C1.Win.C1InputPanel.InputNumericBox inbMinFlowRate;
        private C1.Win.C1InputPanel.InputComboBox cmbMinFlowRate;
        private C1.Win.C1InputPanel.InputLabel lblMaxFlowRate;
        private C1.Win.C1InputPanel.InputNumericBox inbMaxFlowRate;
        private C1.Win.C1InputPanel.InputComboBox cmbMaxFlowRate;
        private C1.Win.C1InputPanel.InputLabel lblFlowFactor;
        private C1.Win.C1InputPanel.InputNumericBox inbFlowFactor;
        private C1.Win.C1InputPanel.InputComboBox cmbFlowFactor;
        private C1.Win.C1InputPanel.InputLabel lblMeterFactor;
        private C1.Win.C1InputPanel.InputNumericBox inbMeterFactor;
        private C1.Win.C1InputPanel.InputComboBox cmbMeterFactor;
        private C1.Win.C1InputPanel.InputLabel lblDiameter;
        private C1.Win.C1InputPanel.InputNumericBox inbDiameter;
        private C1.Win.C1InputPanel.InputComboBox cmbDiameter;
        private C1.Win.C1InputPanel.InputLabel lblPressureLimit;
        private C1.Win.C1InputPanel.InputNumericBox inbPressureLimit;
        private C1.Win.C1InputPanel.InputComboBox cmbPressureLimit;
        private C1.Win.C1InputPanel.InputGroupHeader grpTxmInfoDetails;
        private C1.Win.C1InputPanel.InputLabel lblTxmProductName;
        private C1.Win.C1InputPanel.InputTextBox txtTxmProductName;
        private C1.Win.C1InputPanel.InputLabel lblTxmProductCode;
        private C1.Win.C1InputPanel.InputTextBox txtTxmProductCode;
        private C1.Win.C1InputPanel.InputLabel lblTxmSerialNumber;
        private C1.Win.C1InputPanel.InputTextBox txtTxmSerialNumber;
        private C1.Win.C1InputPanel.InputLabel lblTxmVendor;
        private C1.Win.C1InputPanel.InputTextBox txtTxmVendor;
        private C1.Win.C1InputPanel.InputGroupHeader grpCalInfoNote;
        private C1.Win.C1InputPanel.InputTextBox txtMeterInfoNote;
        private C1.Win.C1InputPanel.InputGroupHeader grpMeterInfoNote;
        private C1.Win.C1Command.C1DockingTabPage pageErrorGraph;
        private C1.Win.C1InputPanel.C1InputPanel ipanErrorGraph;
        private C1.Win.C1InputPanel.InputGroupHeader grpErrorGraph;
        private C1.Win.C1InputPanel.InputLabel lblErrorLimit;
        private C1.Win.C1InputPanel.InputNumericBox inbErrorLimit;
        private C1.Win.C1InputPanel.InputComboBox cmbErrorLimit;
        private C1.Win.C1InputPanel.InputLabel lblZeroStabilityError;
        private C1.Win.C1InputPanel.InputNumericBox inbZeroStabilityError;
        private C1.Win.C1InputPanel.InputComboBox cmbZeroStabilityError;
        private C1.Win.C1InputPanel.InputLabel lblZeroStabilityErrorNote;
        private C1.Win.C1InputPanel.InputCheckBox chkFlowUnitsInErrorGraph;
        private C1.Win.C1InputPanel.InputCheckBox chkShowFFCalPoints;
        private C1.Win.C1InputPanel.InputGroupHeader ighErrorGraph;
        private C1.Win.C1InputPanel.InputGroupHeader ighCalibrationReport;
        private C1.Win.C1InputPanel.InputCheckBox chkShowFinishedPoints;
        private C1.Win.C1InputPanel.InputLabel lblSensorSize;
        private C1.Win.C1InputPanel.InputComboBox cmbSensorSize;
        private C1.Win.C1InputPanel.InputButton butUploadConstants;
        private C1.Win.C1InputPanel.InputLabel lblDensityA;
        private C1.Win.C1InputPanel.InputNumericBox inbDensityA;
        private C1.Win.C1InputPanel.InputComboBox cmbDensityA;
        private C1.Win.C1InputPanel.InputLabel lblDensityB;
        private C1.Win.C1InputPanel.InputNumericBox inbDensityB;
        private C1.Win.C1InputPanel.InputComboBox cmbDensityB;
        private C1.Win.C1InputPanel.InputCheckBox chkMeterInfo;
        private C1.Win.C1InputPanel.InputLabel lblGhost1;
        private C1.Win.C1InputPanel.InputButton butSensorSizeEditor;
        private C1.Win.C1InputPanel.InputLabel lblGhost2;
    }
}
