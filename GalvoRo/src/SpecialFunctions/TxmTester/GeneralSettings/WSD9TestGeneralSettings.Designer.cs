namespace GalvoRo.SpecialFunctions.TxmTester.GeneralSettings
{
    partial class WSD9TestGeneralSettings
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WSD9TestGeneralSettings));
            this.panTransmitters = new C1.Win.C1InputPanel.C1InputPanel();
            this.ighSimulator = new C1.Win.C1InputPanel.InputGroupHeader();
            this.imgSimulatorState = new C1.Win.C1InputPanel.InputImage();
            this.cmbSimulators = new C1.Win.C1InputPanel.InputComboBox();
            this.butConnectSimulator = new C1.Win.C1InputPanel.InputButton();
            this.lblSimPassword = new C1.Win.C1InputPanel.InputLabel();
            this.imgSimPwState = new C1.Win.C1InputPanel.InputImage();
            this.txtSimPassword = new C1.Win.C1InputPanel.InputTextBox();
            this.butModifySimPw = new C1.Win.C1InputPanel.InputButton();
            this.ighTransmitter = new C1.Win.C1InputPanel.InputGroupHeader();
            this.imgTxmUnderTestState = new C1.Win.C1InputPanel.InputImage();
            this.cmbTxmUnderTest = new C1.Win.C1InputPanel.InputComboBox();
            this.butConnectTxmUnderTest = new C1.Win.C1InputPanel.InputButton();
            this.lblTxmPassword = new C1.Win.C1InputPanel.InputLabel();
            this.imgTxmPwState = new C1.Win.C1InputPanel.InputImage();
            this.txtTxmPassword = new C1.Win.C1InputPanel.InputTextBox();
            this.butModifyTxmPw = new C1.Win.C1InputPanel.InputButton();
            this.lblInfo = new C1.Win.C1InputPanel.InputLabel();
            this.pgbAutoConnect = new C1.Win.C1InputPanel.InputProgressBar();
            this.ighGeneralSettings = new C1.Win.C1InputPanel.InputGroupHeader();
            this.lblCalibrators = new C1.Win.C1InputPanel.InputLabel();
            this.txtCalibrators = new C1.Win.C1InputPanel.InputTextBox();
            this.lblLaboratory = new C1.Win.C1InputPanel.InputLabel();
            this.txtLaboratory = new C1.Win.C1InputPanel.InputTextBox();
            this.lblTxmSerialNumber = new C1.Win.C1InputPanel.InputLabel();
            this.txtTxmSerialNumber = new C1.Win.C1InputPanel.InputTextBox();
            this.butGenerateSerialNumber = new C1.Win.C1InputPanel.InputButton();
            this.lblSimSerialNumber = new C1.Win.C1InputPanel.InputLabel();
            this.txtSimSerialNumber = new C1.Win.C1InputPanel.InputTextBox();
            this.lblFileName = new C1.Win.C1InputPanel.InputLabel();
            this.txtFileName = new C1.Win.C1InputPanel.InputTextBox();
            this.lblDialogTimeout = new C1.Win.C1InputPanel.InputLabel();
            this.inbDialogTimeout = new C1.Win.C1InputPanel.InputNumericBox();
            this.lblDialogTimeoutUnit = new C1.Win.C1InputPanel.InputLabel();
            this.lblGhost1 = new C1.Win.C1InputPanel.InputLabel();
            this.chkStartScreen = new C1.Win.C1InputPanel.InputCheckBox();
            this.ighTransmitterType = new C1.Win.C1InputPanel.InputGroupHeader();
            this.lblTxmType = new C1.Win.C1InputPanel.InputLabel();
            this.cmbTxmType = new C1.Win.C1InputPanel.InputComboBox();
            this.lblGhost2 = new C1.Win.C1InputPanel.InputLabel();
            this.chkEthernetCard = new C1.Win.C1InputPanel.InputCheckBox();
            this.ighTestReportFolder = new C1.Win.C1InputPanel.InputGroupHeader();
            this.txtTestReportPath = new C1.Win.C1InputPanel.InputTextBox();
            this.butTestReportPath = new C1.Win.C1InputPanel.InputButton();
            ((System.ComponentModel.ISupportInitialize)(this.panTransmitters)).BeginInit();
            this.SuspendLayout();
            // 
            // panTransmitters
            // 
            this.panTransmitters.AutoSizeElement = C1.Framework.AutoSizeElement.Both;
            this.panTransmitters.CapturedElement = null;
            this.panTransmitters.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panTransmitters.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.panTransmitters.Items.Add(this.ighSimulator);
            this.panTransmitters.Items.Add(this.imgSimulatorState);
            this.panTransmitters.Items.Add(this.cmbSimulators);
            this.panTransmitters.Items.Add(this.butConnectSimulator);
            this.panTransmitters.Items.Add(this.lblSimPassword);
            this.panTransmitters.Items.Add(this.imgSimPwState);
            this.panTransmitters.Items.Add(this.txtSimPassword);
            this.panTransmitters.Items.Add(this.butModifySimPw);
            this.panTransmitters.Items.Add(this.ighTransmitter);
            this.panTransmitters.Items.Add(this.imgTxmUnderTestState);
            this.panTransmitters.Items.Add(this.cmbTxmUnderTest);
            this.panTransmitters.Items.Add(this.butConnectTxmUnderTest);
            this.panTransmitters.Items.Add(this.lblTxmPassword);
            this.panTransmitters.Items.Add(this.imgTxmPwState);
            this.panTransmitters.Items.Add(this.txtTxmPassword);
            this.panTransmitters.Items.Add(this.butModifyTxmPw);
            this.panTransmitters.Items.Add(this.lblInfo);
            this.panTransmitters.Items.Add(this.pgbAutoConnect);
            this.panTransmitters.Items.Add(this.ighGeneralSettings);
            this.panTransmitters.Items.Add(this.lblCalibrators);
            this.panTransmitters.Items.Add(this.txtCalibrators);
            this.panTransmitters.Items.Add(this.lblLaboratory);
            this.panTransmitters.Items.Add(this.txtLaboratory);
            this.panTransmitters.Items.Add(this.lblTxmSerialNumber);
            this.panTransmitters.Items.Add(this.txtTxmSerialNumber);
            this.panTransmitters.Items.Add(this.butGenerateSerialNumber);
            this.panTransmitters.Items.Add(this.lblSimSerialNumber);
            this.panTransmitters.Items.Add(this.txtSimSerialNumber);
            this.panTransmitters.Items.Add(this.lblFileName);
            this.panTransmitters.Items.Add(this.txtFileName);
            this.panTransmitters.Items.Add(this.lblDialogTimeout);
            this.panTransmitters.Items.Add(this.inbDialogTimeout);
            this.panTransmitters.Items.Add(this.lblDialogTimeoutUnit);
            this.panTransmitters.Items.Add(this.lblGhost1);
            this.panTransmitters.Items.Add(this.chkStartScreen);
            this.panTransmitters.Items.Add(this.ighTransmitterType);
            this.panTransmitters.Items.Add(this.lblTxmType);
            this.panTransmitters.Items.Add(this.cmbTxmType);
            this.panTransmitters.Items.Add(this.lblGhost2);
            this.panTransmitters.Items.Add(this.chkEthernetCard);
            this.panTransmitters.Items.Add(this.ighTestReportFolder);
            this.panTransmitters.Items.Add(this.txtTestReportPath);
            this.panTransmitters.Items.Add(this.butTestReportPath);
            this.panTransmitters.Location = new System.Drawing.Point(0, 0);
            this.panTransmitters.Name = "panTransmitters";
            this.panTransmitters.Size = new System.Drawing.Size(552, 577);
            this.panTransmitters.TabIndex = 0;
            this.panTransmitters.VisualStyle = C1.Win.C1InputPanel.VisualStyle.Custom;
            // 
            // ighSimulator
            // 
            this.ighSimulator.Collapsible = true;
            this.ighSimulator.Name = "ighSimulator";
            this.ighSimulator.Text = "Simulator";
            // 
            // imgSimulatorState
            // 
            this.imgSimulatorState.Break = C1.Win.C1InputPanel.BreakType.None;
            this.imgSimulatorState.Image = global::GalvoRo.Properties.Resources.error;
            this.imgSimulatorState.Name = "imgSimulatorState";
            // 
            // cmbSimulators
            // 
            this.cmbSimulators.Break = C1.Win.C1InputPanel.BreakType.None;
            this.cmbSimulators.Name = "cmbSimulators";
            this.cmbSimulators.Width = 250;
            this.cmbSimulators.SelectedIndexChanged += new System.EventHandler(this.cmbSimulators_SelectedIndexChanged);
            // 
            // butConnectSimulator
            // 
            this.butConnectSimulator.Image = ((System.Drawing.Image)(resources.GetObject("butConnectSimulator.Image")));
            this.butConnectSimulator.Name = "butConnectSimulator";
            this.butConnectSimulator.TabStop = false;
            this.butConnectSimulator.Text = "Connect";
            this.butConnectSimulator.Width = 100;
            this.butConnectSimulator.Click += new System.EventHandler(this.butConnectSimulator_Click);
            // 
            // lblSimPassword
            // 
            this.lblSimPassword.Break = C1.Win.C1InputPanel.BreakType.Row;
            this.lblSimPassword.Name = "lblSimPassword";
            this.lblSimPassword.Text = "Password:";
            // 
            // imgSimPwState
            // 
            this.imgSimPwState.Break = C1.Win.C1InputPanel.BreakType.None;
            this.imgSimPwState.Image = global::GalvoRo.Properties.Resources.error;
            this.imgSimPwState.Name = "imgSimPwState";
            // 
            // txtSimPassword
            // 
            this.txtSimPassword.Break = C1.Win.C1InputPanel.BreakType.None;
            this.txtSimPassword.Name = "txtSimPassword";
            this.txtSimPassword.PasswordChar = '*';
            this.txtSimPassword.Width = 250;
            this.txtSimPassword.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtSimPassword_KeyDown);
            // 
            // butModifySimPw
            // 
            this.butModifySimPw.Image = ((System.Drawing.Image)(resources.GetObject("butModifySimPw.Image")));
            this.butModifySimPw.Name = "butModifySimPw";
            this.butModifySimPw.TabStop = false;
            this.butModifySimPw.Text = "Modify";
            this.butModifySimPw.Width = 100;
            this.butModifySimPw.Click += new System.EventHandler(this.butModifySimPw_Click);
            // 
            // ighTransmitter
            // 
            this.ighTransmitter.Collapsible = true;
            this.ighTransmitter.Name = "ighTransmitter";
            this.ighTransmitter.Text = "Transmitter Under Test";
            // 
            // imgTxmUnderTestState
            // 
            this.imgTxmUnderTestState.Break = C1.Win.C1InputPanel.BreakType.None;
            this.imgTxmUnderTestState.Image = global::GalvoRo.Properties.Resources.error;
            this.imgTxmUnderTestState.Name = "imgTxmUnderTestState";
            // 
            // cmbTxmUnderTest
            // 
            this.cmbTxmUnderTest.Break = C1.Win.C1InputPanel.BreakType.None;
            this.cmbTxmUnderTest.Name = "cmbTxmUnderTest";
            this.cmbTxmUnderTest.Width = 250;
            this.cmbTxmUnderTest.SelectedIndexChanged += new System.EventHandler(this.cmbTxmUnderTest_SelectedIndexChanged);
            // 
            // butConnectTxmUnderTest
            // 
            this.butConnectTxmUnderTest.Image = ((System.Drawing.Image)(resources.GetObject("butConnectTxmUnderTest.Image")));
            this.butConnectTxmUnderTest.Name = "butConnectTxmUnderTest";
            this.butConnectTxmUnderTest.TabStop = false;
            this.butConnectTxmUnderTest.Text = "Connect";
            this.butConnectTxmUnderTest.Width = 100;
            this.butConnectTxmUnderTest.Click += new System.EventHandler(this.butConnectTxmUnderTest_Click);
            // 
            // lblTxmPassword
            // 
            this.lblTxmPassword.Break = C1.Win.C1InputPanel.BreakType.Row;
            this.lblTxmPassword.Name = "lblTxmPassword";
            this.lblTxmPassword.Text = "Password:";
            // 
            // imgTxmPwState
            // 
            this.imgTxmPwState.Break = C1.Win.C1InputPanel.BreakType.None;
            this.imgTxmPwState.Image = global::GalvoRo.Properties.Resources.error;
            this.imgTxmPwState.Name = "imgTxmPwState";
            // 
            // txtTxmPassword
            // 
            this.txtTxmPassword.Break = C1.Win.C1InputPanel.BreakType.None;
            this.txtTxmPassword.Name = "txtTxmPassword";
            this.txtTxmPassword.PasswordChar = '*';
            this.txtTxmPassword.Width = 250;
            this.txtTxmPassword.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtTxmPassword_KeyDown);
            // 
            // butModifyTxmPw
            // 
            this.butModifyTxmPw.Image = ((System.Drawing.Image)(resources.GetObject("butModifyTxmPw.Image")));
            this.butModifyTxmPw.Name = "butModifyTxmPw";
            this.butModifyTxmPw.TabStop = false;
            this.butModifyTxmPw.Text = "Modify";
            this.butModifyTxmPw.Width = 100;
            this.butModifyTxmPw.Click += new System.EventHandler(this.butModifyTxmPw_Click);
            // 
            // lblInfo
            // 
            this.lblInfo.Break = C1.Win.C1InputPanel.BreakType.Row;
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Text = "Connecting...";
            this.lblInfo.Visibility = C1.Win.C1InputPanel.Visibility.Hidden;
            // 
            // pgbAutoConnect
            // 
            this.pgbAutoConnect.Break = C1.Win.C1InputPanel.BreakType.None;
            this.pgbAutoConnect.Name = "pgbAutoConnect";
            this.pgbAutoConnect.Visibility = C1.Win.C1InputPanel.Visibility.Hidden;
            this.pgbAutoConnect.Width = 277;
            // 
            // ighGeneralSettings
            // 
            this.ighGeneralSettings.Collapsible = true;
            this.ighGeneralSettings.Name = "ighGeneralSettings";
            this.ighGeneralSettings.Text = "Settings";
            // 
            // lblCalibrators
            // 
            this.lblCalibrators.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.lblCalibrators.Name = "lblCalibrators";
            this.lblCalibrators.Text = "Technician name:";
            this.lblCalibrators.Width = 200;
            // 
            // txtCalibrators
            // 
            this.txtCalibrators.Name = "txtCalibrators";
            this.txtCalibrators.Width = 200;
            this.txtCalibrators.Validating += new System.ComponentModel.CancelEventHandler(this.txtTCalibrators_Validating);
            this.txtCalibrators.Validated += new System.EventHandler(this.txtCalibrators_Validated);
            // 
            // lblLaboratory
            // 
            this.lblLaboratory.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.lblLaboratory.Name = "lblLaboratory";
            this.lblLaboratory.Text = "Location";
            this.lblLaboratory.Width = 200;
            // 
            // txtLaboratory
            // 
            this.txtLaboratory.Name = "txtLaboratory";
            this.txtLaboratory.Width = 200;
            this.txtLaboratory.Validating += new System.ComponentModel.CancelEventHandler(this.txtLaboratory_Validating);
            this.txtLaboratory.Validated += new System.EventHandler(this.txtLaboratory_Validated);
            // 
            // lblTxmSerialNumber
            // 
            this.lblTxmSerialNumber.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.lblTxmSerialNumber.Name = "lblTxmSerialNumber";
            this.lblTxmSerialNumber.Text = "Transmitter serial number:";
            this.lblTxmSerialNumber.Width = 200;
            // 
            // txtTxmSerialNumber
            // 
            this.txtTxmSerialNumber.Break = C1.Win.C1InputPanel.BreakType.None;
            this.txtTxmSerialNumber.Name = "txtTxmSerialNumber";
            this.txtTxmSerialNumber.Validating += new System.ComponentModel.CancelEventHandler(this.txtTxmSerialNumber_Validating);
            this.txtTxmSerialNumber.Validated += new System.EventHandler(this.txtTxmSerialNumber_Validated);
            // 
            // butGenerateSerialNumber
            // 
            this.butGenerateSerialNumber.Name = "butGenerateSerialNumber";
            this.butGenerateSerialNumber.TabStop = false;
            this.butGenerateSerialNumber.Text = "...";
            this.butGenerateSerialNumber.Width = 24;
            this.butGenerateSerialNumber.Click += new System.EventHandler(this.butGenerateSerialNumber_Click);
            // 
            // lblSimSerialNumber
            // 
            this.lblSimSerialNumber.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.lblSimSerialNumber.Name = "lblSimSerialNumber";
            this.lblSimSerialNumber.Text = "Simulator serial number:";
            this.lblSimSerialNumber.Width = 200;
            // 
            // txtSimSerialNumber
            // 
            this.txtSimSerialNumber.Name = "txtSimSerialNumber";
            this.txtSimSerialNumber.ReadOnly = true;
            // 
            // lblFileName
            // 
            this.lblFileName.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.lblFileName.Name = "lblFileName";
            this.lblFileName.Text = "File name:";
            this.lblFileName.Width = 200;
            // 
            // txtFileName
            // 
            this.txtFileName.Name = "txtFileName";
            this.txtFileName.Width = 200;
            // 
            // lblDialogTimeout
            // 
            this.lblDialogTimeout.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.lblDialogTimeout.Name = "lblDialogTimeout";
            this.lblDialogTimeout.Text = "Timeout of dialogs";
            this.lblDialogTimeout.Width = 200;
            // 
            // inbDialogTimeout
            // 
            this.inbDialogTimeout.Break = C1.Win.C1InputPanel.BreakType.None;
            this.inbDialogTimeout.Maximum = new decimal(new int[] {
            86400,
            0,
            0,
            0});
            this.inbDialogTimeout.Name = "inbDialogTimeout";
            this.inbDialogTimeout.ValueChanged += new System.EventHandler(this.inbDialogTimeout_ValueChanged);
            // 
            // lblDialogTimeoutUnit
            // 
            this.lblDialogTimeoutUnit.Break = C1.Win.C1InputPanel.BreakType.Row;
            this.lblDialogTimeoutUnit.Name = "lblDialogTimeoutUnit";
            this.lblDialogTimeoutUnit.Text = "s";
            // 
            // lblGhost1
            // 
            this.lblGhost1.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.lblGhost1.Name = "lblGhost1";
            this.lblGhost1.Text = "    ";
            this.lblGhost1.Width = 200;
            // 
            // chkStartScreen
            // 
            this.chkStartScreen.Name = "chkStartScreen";
            this.chkStartScreen.Text = "Show Start screen";
            this.chkStartScreen.ToolTipText = "If checked shows Start Screen otherwise it loads the last used project automatica" +
    "lly";
            this.chkStartScreen.CheckedChanged += new System.EventHandler(this.chkStartScreen_CheckedChanged);
            // 
            // ighTransmitterType
            // 
            this.ighTransmitterType.Collapsible = true;
            this.ighTransmitterType.Name = "ighTransmitterType";
            this.ighTransmitterType.Text = "Type of transmitter under test";
            // 
            // lblTxmType
            // 
            this.lblTxmType.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.lblTxmType.Name = "lblTxmType";
            this.lblTxmType.Text = "Type of transmitter:";
            this.lblTxmType.Width = 200;
            // 
            // cmbTxmType
            // 
            this.cmbTxmType.Name = "cmbTxmType";
            this.cmbTxmType.Width = 200;
            this.cmbTxmType.ChangeCommitted += new System.EventHandler(this.cmbTxmType_ChangeCommitted);
            // 
            // lblGhost2
            // 
            this.lblGhost2.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.lblGhost2.Name = "lblGhost2";
            this.lblGhost2.Text = "    ";
            this.lblGhost2.Width = 200;
            // 
            // chkEthernetCard
            // 
            this.chkEthernetCard.Name = "chkEthernetCard";
            this.chkEthernetCard.Text = "Ethernet card installed";
            this.chkEthernetCard.ToolTipText = "If checked then Current#1 out test will be skipped";
            this.chkEthernetCard.CheckedChanged += new System.EventHandler(this.chkEthernetCard_CheckedChanged);
            // 
            // ighTestReportFolder
            // 
            this.ighTestReportFolder.Collapsible = true;
            this.ighTestReportFolder.Name = "ighTestReportFolder";
            this.ighTestReportFolder.Text = "Folder of test reports";
            // 
            // txtTestReportPath
            // 
            this.txtTestReportPath.Break = C1.Win.C1InputPanel.BreakType.None;
            this.txtTestReportPath.Name = "txtTestReportPath";
            this.txtTestReportPath.ReadOnly = true;
            this.txtTestReportPath.Width = 508;
            // 
            // butTestReportPath
            // 
            this.butTestReportPath.Name = "butTestReportPath";
            this.butTestReportPath.Text = " ... ";
            this.butTestReportPath.Click += new System.EventHandler(this.butTestReportPath_Click);
            // 
            // WSD9TestGeneralSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panTransmitters);
            this.Name = "WSD9TestGeneralSettings";
            this.Size = new System.Drawing.Size(552, 577);
            this.Load += new System.EventHandler(this.WSD9TestCheckTransmitters_Load);
            ((System.ComponentModel.ISupportInitialize)(this.panTransmitters)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private C1.Win.C1InputPanel.C1InputPanel panTransmitters;
        private C1.Win.C1InputPanel.InputGroupHeader ighTransmitter;
        private C1.Win.C1InputPanel.InputImage imgSimulatorState;
        private C1.Win.C1InputPanel.InputComboBox cmbSimulators;
        private C1.Win.C1InputPanel.InputButton butConnectSimulator;
        private C1.Win.C1InputPanel.InputImage imgTxmUnderTestState;
        private C1.Win.C1InputPanel.InputComboBox cmbTxmUnderTest;
        private C1.Win.C1InputPanel.InputButton butConnectTxmUnderTest;
        private C1.Win.C1InputPanel.InputLabel lblInfo;
        private C1.Win.C1InputPanel.InputProgressBar pgbAutoConnect;
        private C1.Win.C1InputPanel.InputGroupHeader ighGeneralSettings;
        private C1.Win.C1InputPanel.InputLabel lblCalibrators;
        private C1.Win.C1InputPanel.InputTextBox txtCalibrators;
        private C1.Win.C1InputPanel.InputLabel lblLaboratory;
        private C1.Win.C1InputPanel.InputTextBox txtLaboratory;
        private C1.Win.C1InputPanel.InputLabel lblFileName;
        private C1.Win.C1InputPanel.InputTextBox txtFileName;
        private C1.Win.C1InputPanel.InputLabel lblTxmSerialNumber;
        private C1.Win.C1InputPanel.InputTextBox txtTxmSerialNumber;
        private C1.Win.C1InputPanel.InputLabel lblSimSerialNumber;
        private C1.Win.C1InputPanel.InputTextBox txtSimSerialNumber;
        private C1.Win.C1InputPanel.InputLabel lblSimPassword;
        private C1.Win.C1InputPanel.InputImage imgSimPwState;
        private C1.Win.C1InputPanel.InputTextBox txtSimPassword;
        private C1.Win.C1InputPanel.InputButton butModifySimPw;
        private C1.Win.C1InputPanel.InputGroupHeader ighSimulator;
        private C1.Win.C1InputPanel.InputLabel lblTxmPassword;
        private C1.Win.C1InputPanel.InputImage imgTxmPwState;
        private C1.Win.C1InputPanel.InputTextBox txtTxmPassword;
        private C1.Win.C1InputPanel.InputButton butModifyTxmPw;
        private C1.Win.C1InputPanel.InputGroupHeader ighTransmitterType;
        private C1.Win.C1InputPanel.InputLabel lblTxmType;
        private C1.Win.C1InputPanel.InputComboBox cmbTxmType;
        private C1.Win.C1InputPanel.InputGroupHeader ighTestReportFolder;
        private C1.Win.C1InputPanel.InputTextBox txtTestReportPath;
        private C1.Win.C1InputPanel.InputButton butTestReportPath;
        private C1.Win.C1InputPanel.InputButton butGenerateSerialNumber;
        private C1.Win.C1InputPanel.InputLabel lblDialogTimeout;
        private C1.Win.C1InputPanel.InputNumericBox inbDialogTimeout;
        private C1.Win.C1InputPanel.InputLabel lblDialogTimeoutUnit;
        private C1.Win.C1InputPanel.InputLabel lblGhost1;
        private C1.Win.C1InputPanel.InputCheckBox chkStartScreen;
        private C1.Win.C1InputPanel.InputLabel lblGhost2;
        private C1.Win.C1InputPanel.InputCheckBox chkEthernetCard;
    }
}
