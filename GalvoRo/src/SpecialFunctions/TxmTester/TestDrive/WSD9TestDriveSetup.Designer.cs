namespace GalvoRo.SpecialFunctions.TxmTester.TestDrive
{
    partial class WSD9TestDriveSetup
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.panMisc = new C1.Win.C1InputPanel.C1InputPanel();
            this.ighGeneral = new C1.Win.C1InputPanel.InputGroupHeader();
            this.chkWriteProtected = new C1.Win.C1InputPanel.InputCheckBox();
            this.ighNullTo100Percent = new C1.Win.C1InputPanel.InputGroupHeader();
            this.lblSensorVoltage100 = new C1.Win.C1InputPanel.InputLabel();
            this.inbSensorVoltage100 = new C1.Win.C1InputPanel.InputNumericBox();
            this.lblSensorVoltage100Unit = new C1.Win.C1InputPanel.InputLabel();
            this.lblTimeoutMin100 = new C1.Win.C1InputPanel.InputLabel();
            this.inbTimeoutMin100 = new C1.Win.C1InputPanel.InputNumericBox();
            this.lblTimeoutMin100Unit = new C1.Win.C1InputPanel.InputLabel();
            this.lblTimeoutMax100 = new C1.Win.C1InputPanel.InputLabel();
            this.inbTimeoutMax100 = new C1.Win.C1InputPanel.InputNumericBox();
            this.lblTimeoutMax100Unit = new C1.Win.C1InputPanel.InputLabel();
            this.lblDriveVoltage100 = new C1.Win.C1InputPanel.InputLabel();
            this.inbDriveVoltage100 = new C1.Win.C1InputPanel.InputNumericBox();
            this.lblDriveVoltage100Unit = new C1.Win.C1InputPanel.InputLabel();
            this.inputSeparator100 = new C1.Win.C1InputPanel.InputSeparator();
            this.lblDriverGain100 = new C1.Win.C1InputPanel.InputLabel();
            this.inbDriverGain100 = new C1.Win.C1InputPanel.InputNumericBox();
            this.lblDriverGain100Unit = new C1.Win.C1InputPanel.InputLabel();
            this.lblDriverIntegration100 = new C1.Win.C1InputPanel.InputLabel();
            this.inbDriverIntegration100 = new C1.Win.C1InputPanel.InputNumericBox();
            this.lblDriverIntegration100Unit = new C1.Win.C1InputPanel.InputLabel();
            this.lblDriverDerivation100 = new C1.Win.C1InputPanel.InputLabel();
            this.inbDriverDerivation100 = new C1.Win.C1InputPanel.InputNumericBox();
            this.lblDriverDerivation100Unit = new C1.Win.C1InputPanel.InputLabel();
            this.igh100ToNullPercent = new C1.Win.C1InputPanel.InputGroupHeader();
            this.lblSensorVoltage0 = new C1.Win.C1InputPanel.InputLabel();
            this.inbSensorVoltage0 = new C1.Win.C1InputPanel.InputNumericBox();
            this.lblSensorVoltage0Unit = new C1.Win.C1InputPanel.InputLabel();
            this.lblTimeoutMin0 = new C1.Win.C1InputPanel.InputLabel();
            this.inbTimeoutMin0 = new C1.Win.C1InputPanel.InputNumericBox();
            this.lblTimeoutMin0Unit = new C1.Win.C1InputPanel.InputLabel();
            this.lblTimeoutMax0 = new C1.Win.C1InputPanel.InputLabel();
            this.inbTimeoutMax0 = new C1.Win.C1InputPanel.InputNumericBox();
            this.lblTimeoutMax0Unit = new C1.Win.C1InputPanel.InputLabel();
            this.lblDriveVoltage0 = new C1.Win.C1InputPanel.InputLabel();
            this.inbDriveVoltage0 = new C1.Win.C1InputPanel.InputNumericBox();
            this.lblDriveVoltage0Unit = new C1.Win.C1InputPanel.InputLabel();
            this.inputSeparator0 = new C1.Win.C1InputPanel.InputSeparator();
            this.lblDriverGain0 = new C1.Win.C1InputPanel.InputLabel();
            this.inbDriverGain0 = new C1.Win.C1InputPanel.InputNumericBox();
            this.lblDriverGain0Unit = new C1.Win.C1InputPanel.InputLabel();
            this.lblDriverIntegration0 = new C1.Win.C1InputPanel.InputLabel();
            this.inbDriverIntegration0 = new C1.Win.C1InputPanel.InputNumericBox();
            this.lblDriverIntegration0Unit = new C1.Win.C1InputPanel.InputLabel();
            this.lblDriverDerivation0 = new C1.Win.C1InputPanel.InputLabel();
            this.inbDriverDerivation0 = new C1.Win.C1InputPanel.InputNumericBox();
            this.lblDriverDerivation0Unit = new C1.Win.C1InputPanel.InputLabel();
            this.ighAfterTest = new C1.Win.C1InputPanel.InputGroupHeader();
            this.lblDriverGainReset = new C1.Win.C1InputPanel.InputLabel();
            this.inbDriverGainReset = new C1.Win.C1InputPanel.InputNumericBox();
            this.lblDriverGainResetUnit = new C1.Win.C1InputPanel.InputLabel();
            this.lblDriverIntegrationReset = new C1.Win.C1InputPanel.InputLabel();
            this.inbDriverIntegrationReset = new C1.Win.C1InputPanel.InputNumericBox();
            this.lblDriverIntegrationResetUnit = new C1.Win.C1InputPanel.InputLabel();
            this.lblDriverDerivationReset = new C1.Win.C1InputPanel.InputLabel();
            this.inbDriverDerivationReset = new C1.Win.C1InputPanel.InputNumericBox();
            this.lblDriverDerivationResetUnit = new C1.Win.C1InputPanel.InputLabel();
            ((System.ComponentModel.ISupportInitialize)(this.panMisc)).BeginInit();
            this.SuspendLayout();
            // 
            // panMisc
            // 
            this.panMisc.AutoSizeElement = C1.Framework.AutoSizeElement.Both;
            this.panMisc.CapturedElement = null;
            this.panMisc.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panMisc.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.panMisc.Items.Add(this.ighGeneral);
            this.panMisc.Items.Add(this.chkWriteProtected);
            this.panMisc.Items.Add(this.ighNullTo100Percent);
            this.panMisc.Items.Add(this.lblSensorVoltage100);
            this.panMisc.Items.Add(this.inbSensorVoltage100);
            this.panMisc.Items.Add(this.lblSensorVoltage100Unit);
            this.panMisc.Items.Add(this.lblTimeoutMin100);
            this.panMisc.Items.Add(this.inbTimeoutMin100);
            this.panMisc.Items.Add(this.lblTimeoutMin100Unit);
            this.panMisc.Items.Add(this.lblTimeoutMax100);
            this.panMisc.Items.Add(this.inbTimeoutMax100);
            this.panMisc.Items.Add(this.lblTimeoutMax100Unit);
            this.panMisc.Items.Add(this.lblDriveVoltage100);
            this.panMisc.Items.Add(this.inbDriveVoltage100);
            this.panMisc.Items.Add(this.lblDriveVoltage100Unit);
            this.panMisc.Items.Add(this.inputSeparator100);
            this.panMisc.Items.Add(this.lblDriverGain100);
            this.panMisc.Items.Add(this.inbDriverGain100);
            this.panMisc.Items.Add(this.lblDriverGain100Unit);
            this.panMisc.Items.Add(this.lblDriverIntegration100);
            this.panMisc.Items.Add(this.inbDriverIntegration100);
            this.panMisc.Items.Add(this.lblDriverIntegration100Unit);
            this.panMisc.Items.Add(this.lblDriverDerivation100);
            this.panMisc.Items.Add(this.inbDriverDerivation100);
            this.panMisc.Items.Add(this.lblDriverDerivation100Unit);
            this.panMisc.Items.Add(this.igh100ToNullPercent);
            this.panMisc.Items.Add(this.lblSensorVoltage0);
            this.panMisc.Items.Add(this.inbSensorVoltage0);
            this.panMisc.Items.Add(this.lblSensorVoltage0Unit);
            this.panMisc.Items.Add(this.lblTimeoutMin0);
            this.panMisc.Items.Add(this.inbTimeoutMin0);
            this.panMisc.Items.Add(this.lblTimeoutMin0Unit);
            this.panMisc.Items.Add(this.lblTimeoutMax0);
            this.panMisc.Items.Add(this.inbTimeoutMax0);
            this.panMisc.Items.Add(this.lblTimeoutMax0Unit);
            this.panMisc.Items.Add(this.lblDriveVoltage0);
            this.panMisc.Items.Add(this.inbDriveVoltage0);
            this.panMisc.Items.Add(this.lblDriveVoltage0Unit);
            this.panMisc.Items.Add(this.inputSeparator0);
            this.panMisc.Items.Add(this.lblDriverGain0);
            this.panMisc.Items.Add(this.inbDriverGain0);
            this.panMisc.Items.Add(this.lblDriverGain0Unit);
            this.panMisc.Items.Add(this.lblDriverIntegration0);
            this.panMisc.Items.Add(this.inbDriverIntegration0);
            this.panMisc.Items.Add(this.lblDriverIntegration0Unit);
            this.panMisc.Items.Add(this.lblDriverDerivation0);
            this.panMisc.Items.Add(this.inbDriverDerivation0);
            this.panMisc.Items.Add(this.lblDriverDerivation0Unit);
            this.panMisc.Items.Add(this.ighAfterTest);
            this.panMisc.Items.Add(this.lblDriverGainReset);
            this.panMisc.Items.Add(this.inbDriverGainReset);
            this.panMisc.Items.Add(this.lblDriverGainResetUnit);
            this.panMisc.Items.Add(this.lblDriverIntegrationReset);
            this.panMisc.Items.Add(this.inbDriverIntegrationReset);
            this.panMisc.Items.Add(this.lblDriverIntegrationResetUnit);
            this.panMisc.Items.Add(this.lblDriverDerivationReset);
            this.panMisc.Items.Add(this.inbDriverDerivationReset);
            this.panMisc.Items.Add(this.lblDriverDerivationResetUnit);
            this.panMisc.Location = new System.Drawing.Point(0, 0);
            this.panMisc.Name = "panMisc";
            this.panMisc.Size = new System.Drawing.Size(454, 591);
            this.panMisc.TabIndex = 0;
            this.panMisc.VisualStyle = C1.Win.C1InputPanel.VisualStyle.Custom;
            // 
            // ighGeneral
            // 
            this.ighGeneral.Collapsible = true;
            this.ighGeneral.Name = "ighGeneral";
            this.ighGeneral.Text = "General";
            // 
            // chkWriteProtected
            // 
            this.chkWriteProtected.Name = "chkWriteProtected";
            this.chkWriteProtected.Text = "Enable modification";
            this.chkWriteProtected.CheckedChanged += new System.EventHandler(this.chkWriteProtected_CheckedChanged);
            // 
            // ighNullTo100Percent
            // 
            this.ighNullTo100Percent.Collapsible = true;
            this.ighNullTo100Percent.Name = "ighNullTo100Percent";
            this.ighNullTo100Percent.Text = "Drive settings from 0% to 100% drive level";
            // 
            // lblSensorVoltage100
            // 
            this.lblSensorVoltage100.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.lblSensorVoltage100.Name = "lblSensorVoltage100";
            this.lblSensorVoltage100.Text = "Sensor voltage:";
            this.lblSensorVoltage100.Width = 200;
            // 
            // inbSensorVoltage100
            // 
            this.inbSensorVoltage100.Break = C1.Win.C1InputPanel.BreakType.None;
            this.inbSensorVoltage100.Name = "inbSensorVoltage100";
            this.inbSensorVoltage100.Value = new decimal(new int[] { 55, 0, 0, 0 });
            this.inbSensorVoltage100.Validating += new System.ComponentModel.CancelEventHandler(this.inbSensorVoltage100_Validating);
            // 
            // lblSensorVoltage100Unit
            // 
            this.lblSensorVoltage100Unit.Break = C1.Win.C1InputPanel.BreakType.Row;
            this.lblSensorVoltage100Unit.Name = "lblSensorVoltage100Unit";
            this.lblSensorVoltage100Unit.Text = "mV";
            // 
            // lblTimeoutMin100
            // 
            this.lblTimeoutMin100.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.lblTimeoutMin100.Name = "lblTimeoutMin100";
            this.lblTimeoutMin100.Text = "Minumum timeout:";
            this.lblTimeoutMin100.Width = 200;
            // 
            // inbTimeoutMin100
            // 
            this.inbTimeoutMin100.Break = C1.Win.C1InputPanel.BreakType.None;
            this.inbTimeoutMin100.Name = "inbTimeoutMin100";
            this.inbTimeoutMin100.Value = new decimal(new int[] { 3, 0, 0, 0 });
            this.inbTimeoutMin100.Validating += new System.ComponentModel.CancelEventHandler(this.inbTimeoutMin100_Validating);
            // 
            // lblTimeoutMin100Unit
            // 
            this.lblTimeoutMin100Unit.Break = C1.Win.C1InputPanel.BreakType.Row;
            this.lblTimeoutMin100Unit.Name = "lblTimeoutMin100Unit";
            this.lblTimeoutMin100Unit.Text = "s";
            // 
            // lblTimeoutMax100
            // 
            this.lblTimeoutMax100.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.lblTimeoutMax100.Name = "lblTimeoutMax100";
            this.lblTimeoutMax100.Text = "Minumum timeout:";
            this.lblTimeoutMax100.Width = 200;
            // 
            // inbTimeoutMax100
            // 
            this.inbTimeoutMax100.Break = C1.Win.C1InputPanel.BreakType.None;
            this.inbTimeoutMax100.Name = "inbTimeoutMax100";
            this.inbTimeoutMax100.Value = new decimal(new int[] { 30, 0, 0, 0 });
            this.inbTimeoutMax100.Validating += new System.ComponentModel.CancelEventHandler(this.inbTimeoutMax100_Validating);
            // 
            // lblTimeoutMax100Unit
            // 
            this.lblTimeoutMax100Unit.Break = C1.Win.C1InputPanel.BreakType.Row;
            this.lblTimeoutMax100Unit.Name = "lblTimeoutMax100Unit";
            this.lblTimeoutMax100Unit.Text = "s";
            // 
            // lblDriveVoltage100
            // 
            this.lblDriveVoltage100.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.lblDriveVoltage100.Name = "lblDriveVoltage100";
            this.lblDriveVoltage100.Text = "Drive voltage limit:";
            this.lblDriveVoltage100.Width = 200;
            // 
            // inbDriveVoltage100
            // 
            this.inbDriveVoltage100.Break = C1.Win.C1InputPanel.BreakType.None;
            this.inbDriveVoltage100.Name = "inbDriveVoltage100";
            this.inbDriveVoltage100.Value = new decimal(new int[] { 2, 0, 0, 0 });
            this.inbDriveVoltage100.Validating += new System.ComponentModel.CancelEventHandler(this.inbDriveVoltage100_Validating);
            // 
            // lblDriveVoltage100Unit
            // 
            this.lblDriveVoltage100Unit.Break = C1.Win.C1InputPanel.BreakType.Row;
            this.lblDriveVoltage100Unit.Name = "lblDriveVoltage100Unit";
            this.lblDriveVoltage100Unit.Text = "V";
            // 
            // inputSeparator100
            // 
            this.inputSeparator100.Name = "inputSeparator100";
            // 
            // lblDriverGain100
            // 
            this.lblDriverGain100.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.lblDriverGain100.Name = "lblDriverGain100";
            this.lblDriverGain100.Text = "Gain:";
            this.lblDriverGain100.Width = 200;
            // 
            // inbDriverGain100
            // 
            this.inbDriverGain100.Break = C1.Win.C1InputPanel.BreakType.None;
            this.inbDriverGain100.Name = "inbDriverGain100";
            this.inbDriverGain100.Value = new decimal(new int[] { 100, 0, 0, 0 });
            this.inbDriverGain100.Validating += new System.ComponentModel.CancelEventHandler(this.inbDriverGain_Validating);
            // 
            // lblDriverGain100Unit
            // 
            this.lblDriverGain100Unit.Break = C1.Win.C1InputPanel.BreakType.Row;
            this.lblDriverGain100Unit.Name = "lblDriverGain100Unit";
            this.lblDriverGain100Unit.Text = "      ";
            // 
            // lblDriverIntegration100
            // 
            this.lblDriverIntegration100.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.lblDriverIntegration100.Name = "lblDriverIntegration100";
            this.lblDriverIntegration100.Text = "Integrating factor:";
            this.lblDriverIntegration100.Width = 200;
            // 
            // inbDriverIntegration100
            // 
            this.inbDriverIntegration100.Break = C1.Win.C1InputPanel.BreakType.None;
            this.inbDriverIntegration100.Name = "inbDriverIntegration100";
            this.inbDriverIntegration100.Value = new decimal(new int[] { 5, 0, 0, 65536 });
            this.inbDriverIntegration100.Validating += new System.ComponentModel.CancelEventHandler(this.inbDriverIntegration_Validating);
            // 
            // lblDriverIntegration100Unit
            // 
            this.lblDriverIntegration100Unit.Break = C1.Win.C1InputPanel.BreakType.Row;
            this.lblDriverIntegration100Unit.Name = "lblDriverIntegration100Unit";
            this.lblDriverIntegration100Unit.Text = "      ";
            // 
            // lblDriverDerivation100
            // 
            this.lblDriverDerivation100.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.lblDriverDerivation100.Name = "lblDriverDerivation100";
            this.lblDriverDerivation100.Text = "Derivating factor:";
            this.lblDriverDerivation100.Width = 200;
            // 
            // inbDriverDerivation100
            // 
            this.inbDriverDerivation100.Break = C1.Win.C1InputPanel.BreakType.None;
            this.inbDriverDerivation100.Name = "inbDriverDerivation100";
            this.inbDriverDerivation100.Value = new decimal(new int[] { 5, 0, 0, 0 });
            this.inbDriverDerivation100.Validating += new System.ComponentModel.CancelEventHandler(this.inbDriverDerivation_Validating);
            // 
            // lblDriverDerivation100Unit
            // 
            this.lblDriverDerivation100Unit.Break = C1.Win.C1InputPanel.BreakType.Row;
            this.lblDriverDerivation100Unit.Name = "lblDriverDerivation100Unit";
            this.lblDriverDerivation100Unit.Text = "     ";
            // 
            // igh100ToNullPercent
            // 
            this.igh100ToNullPercent.Collapsible = true;
            this.igh100ToNullPercent.Name = "igh100ToNullPercent";
            this.igh100ToNullPercent.Text = "Drive settings from 100% to 0% drive level";
            // 
            // lblSensorVoltage0
            // 
            this.lblSensorVoltage0.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.lblSensorVoltage0.Name = "lblSensorVoltage0";
            this.lblSensorVoltage0.Text = "Sensor voltage:";
            this.lblSensorVoltage0.Width = 200;
            // 
            // inbSensorVoltage0
            // 
            this.inbSensorVoltage0.Break = C1.Win.C1InputPanel.BreakType.None;
            this.inbSensorVoltage0.Name = "inbSensorVoltage0";
            this.inbSensorVoltage0.Value = new decimal(new int[] { 65, 0, 0, 0 });
            this.inbSensorVoltage0.Validating += new System.ComponentModel.CancelEventHandler(this.inbSensorVoltage0_Validating);
            // 
            // lblSensorVoltage0Unit
            // 
            this.lblSensorVoltage0Unit.Break = C1.Win.C1InputPanel.BreakType.Row;
            this.lblSensorVoltage0Unit.Name = "lblSensorVoltage0Unit";
            this.lblSensorVoltage0Unit.Text = "mV";
            // 
            // lblTimeoutMin0
            // 
            this.lblTimeoutMin0.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.lblTimeoutMin0.Name = "lblTimeoutMin0";
            this.lblTimeoutMin0.Text = "Minumum timeout:";
            this.lblTimeoutMin0.Width = 200;
            // 
            // inbTimeoutMin0
            // 
            this.inbTimeoutMin0.Break = C1.Win.C1InputPanel.BreakType.None;
            this.inbTimeoutMin0.Name = "inbTimeoutMin0";
            this.inbTimeoutMin0.Value = new decimal(new int[] { 2, 0, 0, 0 });
            this.inbTimeoutMin0.Validating += new System.ComponentModel.CancelEventHandler(this.inbTimeoutMin0_Validating);
            // 
            // lblTimeoutMin0Unit
            // 
            this.lblTimeoutMin0Unit.Break = C1.Win.C1InputPanel.BreakType.Row;
            this.lblTimeoutMin0Unit.Name = "lblTimeoutMin0Unit";
            this.lblTimeoutMin0Unit.Text = "s";
            // 
            // lblTimeoutMax0
            // 
            this.lblTimeoutMax0.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.lblTimeoutMax0.Name = "lblTimeoutMax0";
            this.lblTimeoutMax0.Text = "Minumum timeout:";
            this.lblTimeoutMax0.Width = 200;
            // 
            // inbTimeoutMax0
            // 
            this.inbTimeoutMax0.Break = C1.Win.C1InputPanel.BreakType.None;
            this.inbTimeoutMax0.Name = "inbTimeoutMax0";
            this.inbTimeoutMax0.Value = new decimal(new int[] { 40, 0, 0, 0 });
            this.inbTimeoutMax0.Validating += new System.ComponentModel.CancelEventHandler(this.inbTimeoutMax0_Validating);
            // 
            // lblTimeoutMax0Unit
            // 
            this.lblTimeoutMax0Unit.Break = C1.Win.C1InputPanel.BreakType.Row;
            this.lblTimeoutMax0Unit.Name = "lblTimeoutMax0Unit";
            this.lblTimeoutMax0Unit.Text = "s";
            // 
            // lblDriveVoltage0
            // 
            this.lblDriveVoltage0.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.lblDriveVoltage0.Name = "lblDriveVoltage0";
            this.lblDriveVoltage0.Text = "Drive voltage limit:";
            this.lblDriveVoltage0.Width = 200;
            // 
            // inbDriveVoltage0
            // 
            this.inbDriveVoltage0.Break = C1.Win.C1InputPanel.BreakType.None;
            this.inbDriveVoltage0.Name = "inbDriveVoltage0";
            this.inbDriveVoltage0.Value = new decimal(new int[] { 5, 0, 0, 65536 });
            this.inbDriveVoltage0.Validating += new System.ComponentModel.CancelEventHandler(this.inbDriveVoltage0_Validating);
            // 
            // lblDriveVoltage0Unit
            // 
            this.lblDriveVoltage0Unit.Break = C1.Win.C1InputPanel.BreakType.Row;
            this.lblDriveVoltage0Unit.Name = "lblDriveVoltage0Unit";
            this.lblDriveVoltage0Unit.Text = "V";
            // 
            // inputSeparator0
            // 
            this.inputSeparator0.Name = "inputSeparator0";
            // 
            // lblDriverGain0
            // 
            this.lblDriverGain0.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.lblDriverGain0.Name = "lblDriverGain0";
            this.lblDriverGain0.Text = "Gain:";
            this.lblDriverGain0.Width = 200;
            // 
            // inbDriverGain0
            // 
            this.inbDriverGain0.Break = C1.Win.C1InputPanel.BreakType.None;
            this.inbDriverGain0.Name = "inbDriverGain0";
            this.inbDriverGain0.Value = new decimal(new int[] { 100, 0, 0, 0 });
            // 
            // lblDriverGain0Unit
            // 
            this.lblDriverGain0Unit.Break = C1.Win.C1InputPanel.BreakType.Row;
            this.lblDriverGain0Unit.Name = "lblDriverGain0Unit";
            this.lblDriverGain0Unit.Text = "      ";
            // 
            // lblDriverIntegration0
            // 
            this.lblDriverIntegration0.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.lblDriverIntegration0.Name = "lblDriverIntegration0";
            this.lblDriverIntegration0.Text = "Integrating factor:";
            this.lblDriverIntegration0.Width = 200;
            // 
            // inbDriverIntegration0
            // 
            this.inbDriverIntegration0.Break = C1.Win.C1InputPanel.BreakType.None;
            this.inbDriverIntegration0.Name = "inbDriverIntegration0";
            this.inbDriverIntegration0.Value = new decimal(new int[] { 1, 0, 0, 65536 });
            // 
            // lblDriverIntegration0Unit
            // 
            this.lblDriverIntegration0Unit.Break = C1.Win.C1InputPanel.BreakType.Row;
            this.lblDriverIntegration0Unit.Name = "lblDriverIntegration0Unit";
            this.lblDriverIntegration0Unit.Text = "      ";
            // 
            // lblDriverDerivation0
            // 
            this.lblDriverDerivation0.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.lblDriverDerivation0.Name = "lblDriverDerivation0";
            this.lblDriverDerivation0.Text = "Derivating factor:";
            this.lblDriverDerivation0.Width = 200;
            // 
            // inbDriverDerivation0
            // 
            this.inbDriverDerivation0.Break = C1.Win.C1InputPanel.BreakType.None;
            this.inbDriverDerivation0.Name = "inbDriverDerivation0";
            this.inbDriverDerivation0.Value = new decimal(new int[] { 5, 0, 0, 0 });
            // 
            // lblDriverDerivation0Unit
            // 
            this.lblDriverDerivation0Unit.Break = C1.Win.C1InputPanel.BreakType.Row;
            this.lblDriverDerivation0Unit.Name = "lblDriverDerivation0Unit";
            this.lblDriverDerivation0Unit.Text = "     ";
            // 
            // ighAfterTest
            // 
            this.ighAfterTest.Collapsible = true;
            this.ighAfterTest.Name = "ighAfterTest";
            this.ighAfterTest.Text = "Reset transmitter after test";
            // 
            // lblDriverGainReset
            // 
            this.lblDriverGainReset.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.lblDriverGainReset.Name = "lblDriverGainReset";
            this.lblDriverGainReset.Text = "Gain:";
            this.lblDriverGainReset.Width = 200;
            // 
            // inbDriverGainReset
            // 
            this.inbDriverGainReset.Break = C1.Win.C1InputPanel.BreakType.None;
            this.inbDriverGainReset.Name = "inbDriverGainReset";
            this.inbDriverGainReset.Value = new decimal(new int[] { 10, 0, 0, 0 });
            // 
            // lblDriverGainResetUnit
            // 
            this.lblDriverGainResetUnit.Break = C1.Win.C1InputPanel.BreakType.Row;
            this.lblDriverGainResetUnit.Name = "lblDriverGainResetUnit";
            this.lblDriverGainResetUnit.Text = "      ";
            // 
            // lblDriverIntegrationReset
            // 
            this.lblDriverIntegrationReset.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.lblDriverIntegrationReset.Name = "lblDriverIntegrationReset";
            this.lblDriverIntegrationReset.Text = "Integrating factor:";
            this.lblDriverIntegrationReset.Width = 200;
            // 
            // inbDriverIntegrationReset
            // 
            this.inbDriverIntegrationReset.Break = C1.Win.C1InputPanel.BreakType.None;
            this.inbDriverIntegrationReset.Name = "inbDriverIntegrationReset";
            this.inbDriverIntegrationReset.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // lblDriverIntegrationResetUnit
            // 
            this.lblDriverIntegrationResetUnit.Break = C1.Win.C1InputPanel.BreakType.Row;
            this.lblDriverIntegrationResetUnit.Name = "lblDriverIntegrationResetUnit";
            this.lblDriverIntegrationResetUnit.Text = "      ";
            // 
            // lblDriverDerivationReset
            // 
            this.lblDriverDerivationReset.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.lblDriverDerivationReset.Name = "lblDriverDerivationReset";
            this.lblDriverDerivationReset.Text = "Derivating factor:";
            this.lblDriverDerivationReset.Width = 200;
            // 
            // inbDriverDerivationReset
            // 
            this.inbDriverDerivationReset.Break = C1.Win.C1InputPanel.BreakType.None;
            this.inbDriverDerivationReset.Name = "inbDriverDerivationReset";
            this.inbDriverDerivationReset.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // lblDriverDerivationResetUnit
            // 
            this.lblDriverDerivationResetUnit.Break = C1.Win.C1InputPanel.BreakType.Row;
            this.lblDriverDerivationResetUnit.Name = "lblDriverDerivationResetUnit";
            this.lblDriverDerivationResetUnit.Text = "     ";
            // 
            // WSD9TestDriveSetup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panMisc);
            this.Name = "WSD9TestDriveSetup";
            this.Size = new System.Drawing.Size(454, 591);
            ((System.ComponentModel.ISupportInitialize)(this.panMisc)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private C1.Win.C1InputPanel.C1InputPanel panMisc;
        private C1.Win.C1InputPanel.InputGroupHeader ighGeneral;
        private C1.Win.C1InputPanel.InputCheckBox chkWriteProtected;
        private C1.Win.C1InputPanel.InputGroupHeader ighNullTo100Percent;
        private C1.Win.C1InputPanel.InputLabel lblSensorVoltage100;
        private C1.Win.C1InputPanel.InputNumericBox inbSensorVoltage100;
        private C1.Win.C1InputPanel.InputLabel lblSensorVoltage100Unit;
        private C1.Win.C1InputPanel.InputLabel lblTimeoutMin100;
        private C1.Win.C1InputPanel.InputNumericBox inbTimeoutMin100;
        private C1.Win.C1InputPanel.InputLabel lblTimeoutMin100Unit;
        private C1.Win.C1InputPanel.InputLabel lblTimeoutMax100;
        private C1.Win.C1InputPanel.InputNumericBox inbTimeoutMax100;
        private C1.Win.C1InputPanel.InputLabel lblTimeoutMax100Unit;
        private C1.Win.C1InputPanel.InputLabel lblDriveVoltage100;
        private C1.Win.C1InputPanel.InputNumericBox inbDriveVoltage100;
        private C1.Win.C1InputPanel.InputLabel lblDriveVoltage100Unit;
        private C1.Win.C1InputPanel.InputGroupHeader igh100ToNullPercent;
        private C1.Win.C1InputPanel.InputLabel lblSensorVoltage0;
        private C1.Win.C1InputPanel.InputNumericBox inbSensorVoltage0;
        private C1.Win.C1InputPanel.InputLabel lblSensorVoltage0Unit;
        private C1.Win.C1InputPanel.InputLabel lblTimeoutMin0;
        private C1.Win.C1InputPanel.InputNumericBox inbTimeoutMin0;
        private C1.Win.C1InputPanel.InputLabel lblTimeoutMin0Unit;
        private C1.Win.C1InputPanel.InputLabel lblTimeoutMax0;
        private C1.Win.C1InputPanel.InputNumericBox inbTimeoutMax0;
        private C1.Win.C1InputPanel.InputLabel lblTimeoutMax0Unit;
        private C1.Win.C1InputPanel.InputLabel lblDriveVoltage0;
        private C1.Win.C1InputPanel.InputNumericBox inbDriveVoltage0;
        private C1.Win.C1InputPanel.InputLabel lblDriveVoltage0Unit;
        private C1.Win.C1InputPanel.InputLabel lblDriverGain100;
        private C1.Win.C1InputPanel.InputNumericBox inbDriverGain100;
        private C1.Win.C1InputPanel.InputLabel lblDriverIntegration100;
        private C1.Win.C1InputPanel.InputNumericBox inbDriverIntegration100;
        private C1.Win.C1InputPanel.InputLabel lblDriverDerivation100;
        private C1.Win.C1InputPanel.InputNumericBox inbDriverDerivation100;
        private C1.Win.C1InputPanel.InputLabel lblDriverGain100Unit;
        private C1.Win.C1InputPanel.InputLabel lblDriverIntegration100Unit;
        private C1.Win.C1InputPanel.InputLabel lblDriverDerivation100Unit;
        private C1.Win.C1InputPanel.InputSeparator inputSeparator100;
        private C1.Win.C1InputPanel.InputSeparator inputSeparator0;
        private C1.Win.C1InputPanel.InputLabel lblDriverGain0;
        private C1.Win.C1InputPanel.InputNumericBox inbDriverGain0;
        private C1.Win.C1InputPanel.InputLabel lblDriverGain0Unit;
        private C1.Win.C1InputPanel.InputLabel lblDriverIntegration0;
        private C1.Win.C1InputPanel.InputNumericBox inbDriverIntegration0;
        private C1.Win.C1InputPanel.InputLabel lblDriverIntegration0Unit;
        private C1.Win.C1InputPanel.InputLabel lblDriverDerivation0;
        private C1.Win.C1InputPanel.InputNumericBox inbDriverDerivation0;
        private C1.Win.C1InputPanel.InputLabel lblDriverDerivation0Unit;
        private C1.Win.C1InputPanel.InputGroupHeader ighAfterTest;
        private C1.Win.C1InputPanel.InputLabel lblDriverGainReset;
        private C1.Win.C1InputPanel.InputNumericBox inbDriverGainReset;
        private C1.Win.C1InputPanel.InputLabel lblDriverGainResetUnit;
        private C1.Win.C1InputPanel.InputLabel lblDriverIntegrationReset;
        private C1.Win.C1InputPanel.InputNumericBox inbDriverIntegrationReset;
        private C1.Win.C1InputPanel.InputLabel lblDriverIntegrationResetUnit;
        private C1.Win.C1InputPanel.InputLabel lblDriverDerivationReset;
        private C1.Win.C1InputPanel.InputNumericBox inbDriverDerivationReset;
        private C1.Win.C1InputPanel.InputLabel lblDriverDerivationResetUnit;
    }
}
