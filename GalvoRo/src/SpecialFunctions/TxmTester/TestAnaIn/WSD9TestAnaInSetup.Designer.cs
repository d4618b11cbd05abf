namespace GalvoRo.SpecialFunctions.TxmTester.TestAnaIn
{
  partial class WSD9TestAnaInSetup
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
    /// Required method for Designer support.
    /// </summary>
    private void InitializeComponent()
    {
      this.panMisc = new C1.Win.C1InputPanel.C1InputPanel();
      this.ighGeneral = new C1.Win.C1InputPanel.InputGroupHeader();
      this.chkWriteProtected = new C1.Win.C1InputPanel.InputCheckBox();
      this.ighAnaInSelector = new C1.Win.C1InputPanel.InputGroupHeader();
      this.chkTestAnalog1In = new C1.Win.C1InputPanel.InputCheckBox();
      this.chkTestAnalog2In = new C1.Win.C1InputPanel.InputCheckBox();
      this.ighTestSetup = new C1.Win.C1InputPanel.InputGroupHeader();
      this.lblStartVoltage = new C1.Win.C1InputPanel.InputLabel();
      this.inbStartVoltage = new C1.Win.C1InputPanel.InputNumericBox();
      this.lblStartVoltageUnit = new C1.Win.C1InputPanel.InputLabel();
      this.lblEndVoltage = new C1.Win.C1InputPanel.InputLabel();
      this.inbEndVoltage = new C1.Win.C1InputPanel.InputNumericBox();
      this.lblEndVoltageUnit = new C1.Win.C1InputPanel.InputLabel();
      this.lblVoltageIncrement = new C1.Win.C1InputPanel.InputLabel();
      this.inbVoltageIncrement = new C1.Win.C1InputPanel.InputNumericBox();
      this.lblVoltageIncrementUnit = new C1.Win.C1InputPanel.InputLabel();
      this.lblTestDuration = new C1.Win.C1InputPanel.InputLabel();
      this.inbTestDuration = new C1.Win.C1InputPanel.InputNumericBox();
      this.lblTestDurationUnit = new C1.Win.C1InputPanel.InputLabel();
      this.lblErrorLimit = new C1.Win.C1InputPanel.InputLabel();
      this.inbErrorLimit = new C1.Win.C1InputPanel.InputNumericBox();
      this.lblErrorLimitUnit = new C1.Win.C1InputPanel.InputLabel();
      this.ighSimulatorGain = new C1.Win.C1InputPanel.InputGroupHeader();
      this.lblSimulatorGain1 = new C1.Win.C1InputPanel.InputLabel();
      this.inbSimulatorGain1 = new C1.Win.C1InputPanel.InputNumericBox();
      this.lblSimulatorGain1Unit = new C1.Win.C1InputPanel.InputLabel();
      this.lblSimulatorGain2 = new C1.Win.C1InputPanel.InputLabel();
      this.inbSimulatorGain2 = new C1.Win.C1InputPanel.InputNumericBox();
      this.lblSimulatorGain2Unit = new C1.Win.C1InputPanel.InputLabel();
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
      this.panMisc.Items.Add(this.ighAnaInSelector);
      this.panMisc.Items.Add(this.chkTestAnalog1In);
      this.panMisc.Items.Add(this.chkTestAnalog2In);
      this.panMisc.Items.Add(this.ighTestSetup);
      this.panMisc.Items.Add(this.lblStartVoltage);
      this.panMisc.Items.Add(this.inbStartVoltage);
      this.panMisc.Items.Add(this.lblStartVoltageUnit);
      this.panMisc.Items.Add(this.lblEndVoltage);
      this.panMisc.Items.Add(this.inbEndVoltage);
      this.panMisc.Items.Add(this.lblEndVoltageUnit);
      this.panMisc.Items.Add(this.lblVoltageIncrement);
      this.panMisc.Items.Add(this.inbVoltageIncrement);
      this.panMisc.Items.Add(this.lblVoltageIncrementUnit);
      this.panMisc.Items.Add(this.lblTestDuration);
      this.panMisc.Items.Add(this.inbTestDuration);
      this.panMisc.Items.Add(this.lblTestDurationUnit);
      this.panMisc.Items.Add(this.lblErrorLimit);
      this.panMisc.Items.Add(this.inbErrorLimit);
      this.panMisc.Items.Add(this.lblErrorLimitUnit);
      this.panMisc.Items.Add(this.ighSimulatorGain);
      this.panMisc.Items.Add(this.lblSimulatorGain1);
      this.panMisc.Items.Add(this.inbSimulatorGain1);
      this.panMisc.Items.Add(this.lblSimulatorGain1Unit);
      this.panMisc.Items.Add(this.lblSimulatorGain2);
      this.panMisc.Items.Add(this.inbSimulatorGain2);
      this.panMisc.Items.Add(this.lblSimulatorGain2Unit);
      this.panMisc.Location = new System.Drawing.Point(0, 0);
      this.panMisc.Name = "panMisc";
      this.panMisc.Size = new System.Drawing.Size(454, 568);
      this.panMisc.TabIndex = 1;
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
      this.chkWriteProtected.Text = "Write protected";
      this.chkWriteProtected.CheckedChanged += new System.EventHandler(this.chkWriteProtected_CheckedChanged);
      // 
      // ighAnaInSelector
      // 
      this.ighAnaInSelector.Collapsible = true;
      this.ighAnaInSelector.Name = "ighAnaInSelector";
      this.ighAnaInSelector.Text = "Select analog input for testing";
      // 
      // chkTestAnalog1In
      // 
      this.chkTestAnalog1In.Name = "chkTestAnalog1In";
      this.chkTestAnalog1In.Text = "Test Analog#1 Input";
      // 
      // chkTestAnalog2In
      // 
      this.chkTestAnalog2In.Name = "chkTestAnalog2In";
      this.chkTestAnalog2In.Text = "Test Analog#2 Input";
      // 
      // ighTestSetup
      // 
      this.ighTestSetup.Collapsible = true;
      this.ighTestSetup.Name = "ighTestSetup";
      this.ighTestSetup.Text = "Analog input test setup";
      // 
      // lblStartVoltage
      // 
      this.lblStartVoltage.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
      this.lblStartVoltage.Name = "lblStartVoltage";
      this.lblStartVoltage.Text = "Start Voltage:";
      this.lblStartVoltage.Width = 200;
      // 
      // inbStartVoltage
      // 
      this.inbStartVoltage.Break = C1.Win.C1InputPanel.BreakType.None;
      this.inbStartVoltage.Maximum = new decimal(new int[] {
            5,
            0,
            0,
            0});
      this.inbStartVoltage.Name = "inbStartVoltage";
      this.inbStartVoltage.Validating += new System.ComponentModel.CancelEventHandler(this.inbStartVoltage_Validating);
      // 
      // lblStartVoltageUnit
      // 
      this.lblStartVoltageUnit.Break = C1.Win.C1InputPanel.BreakType.Row;
      this.lblStartVoltageUnit.Name = "lblStartVoltageUnit";
      this.lblStartVoltageUnit.Text = "V";
      // 
      // lblEndVoltage
      // 
      this.lblEndVoltage.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
      this.lblEndVoltage.Name = "lblEndVoltage";
      this.lblEndVoltage.Text = "End Voltage:";
      this.lblEndVoltage.Width = 200;
      // 
      // inbEndVoltage
      // 
      this.inbEndVoltage.Break = C1.Win.C1InputPanel.BreakType.None;
      this.inbEndVoltage.Maximum = new decimal(new int[] {
            5,
            0,
            0,
            0});
      this.inbEndVoltage.Name = "inbEndVoltage";
      this.inbEndVoltage.Validating += new System.ComponentModel.CancelEventHandler(this.inbEndVoltage_Validating);
      // 
      // lblEndVoltageUnit
      // 
      this.lblEndVoltageUnit.Break = C1.Win.C1InputPanel.BreakType.Row;
      this.lblEndVoltageUnit.Name = "lblEndVoltageUnit";
      this.lblEndVoltageUnit.Text = "V";
      // 
      // lblVoltageIncrement
      // 
      this.lblVoltageIncrement.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
      this.lblVoltageIncrement.Name = "lblVoltageIncrement";
      this.lblVoltageIncrement.Text = "Voltage increment:";
      this.lblVoltageIncrement.Width = 200;
      // 
      // inbVoltageIncrement
      // 
      this.inbVoltageIncrement.Break = C1.Win.C1InputPanel.BreakType.None;
      this.inbVoltageIncrement.Maximum = new decimal(new int[] {
            5,
            0,
            0,
            0});
      this.inbVoltageIncrement.Name = "inbVoltageIncrement";
      this.inbVoltageIncrement.Validating += new System.ComponentModel.CancelEventHandler(this.inbVoltageIncrement_Validating);
      // 
      // lblVoltageIncrementUnit
      // 
      this.lblVoltageIncrementUnit.Break = C1.Win.C1InputPanel.BreakType.Row;
      this.lblVoltageIncrementUnit.Name = "lblVoltageIncrementUnit";
      this.lblVoltageIncrementUnit.Text = "V";
      // 
      // lblTestDuration
      // 
      this.lblTestDuration.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
      this.lblTestDuration.Name = "lblTestDuration";
      this.lblTestDuration.Text = "Duration of a single run:";
      this.lblTestDuration.Width = 200;
      // 
      // inbTestDuration
      // 
      this.inbTestDuration.Break = C1.Win.C1InputPanel.BreakType.None;
      this.inbTestDuration.Maximum = new decimal(new int[] {
            10000000,
            0,
            0,
            0});
      this.inbTestDuration.Name = "inbTestDuration";
      this.inbTestDuration.Validating += new System.ComponentModel.CancelEventHandler(this.inbTestDuration_Validating);
      // 
      // lblTestDurationUnit
      // 
      this.lblTestDurationUnit.Break = C1.Win.C1InputPanel.BreakType.Row;
      this.lblTestDurationUnit.Name = "lblTestDurationUnit";
      this.lblTestDurationUnit.Text = "s";
      // 
      // lblErrorLimit
      // 
      this.lblErrorLimit.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
      this.lblErrorLimit.Name = "lblErrorLimit";
      this.lblErrorLimit.Text = "Error limit:";
      this.lblErrorLimit.Width = 200;
      // 
      // inbErrorLimit
      // 
      this.inbErrorLimit.Break = C1.Win.C1InputPanel.BreakType.None;
      this.inbErrorLimit.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
      this.inbErrorLimit.Name = "inbErrorLimit";
      this.inbErrorLimit.Validating += new System.ComponentModel.CancelEventHandler(this.inbErrorLimit_Validating);
      // 
      // lblErrorLimitUnit
      // 
      this.lblErrorLimitUnit.Break = C1.Win.C1InputPanel.BreakType.Row;
      this.lblErrorLimitUnit.Name = "lblErrorLimitUnit";
      this.lblErrorLimitUnit.Text = "V";
      // 
      // ighSimulatorGain
      // 
      this.ighSimulatorGain.Collapsible = true;
      this.ighSimulatorGain.Name = "ighSimulatorGain";
      this.ighSimulatorGain.Text = "Gain of voltage out amplifiers in Simualtor";
      // 
      // lblSimulatorGain1
      // 
      this.lblSimulatorGain1.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
      this.lblSimulatorGain1.Name = "lblSimulatorGain1";
      this.lblSimulatorGain1.Text = "Gain of voltage out#1 channel:";
      this.lblSimulatorGain1.Width = 200;
      // 
      // inbSimulatorGain1
      // 
      this.inbSimulatorGain1.Break = C1.Win.C1InputPanel.BreakType.None;
      this.inbSimulatorGain1.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
      this.inbSimulatorGain1.Name = "inbSimulatorGain1";
      this.inbSimulatorGain1.Validating += new System.ComponentModel.CancelEventHandler(this.inbSimulatorGain1_Validating);
      // 
      // lblSimulatorGain1Unit
      // 
      this.lblSimulatorGain1Unit.Break = C1.Win.C1InputPanel.BreakType.Row;
      this.lblSimulatorGain1Unit.Name = "lblSimulatorGain1Unit";
      this.lblSimulatorGain1Unit.Text = " ";
      // 
      // lblSimulatorGain2
      // 
      this.lblSimulatorGain2.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
      this.lblSimulatorGain2.Name = "lblSimulatorGain2";
      this.lblSimulatorGain2.Text = "Voltage out#2 channel:";
      this.lblSimulatorGain2.Width = 200;
      // 
      // inbSimulatorGain2
      // 
      this.inbSimulatorGain2.Break = C1.Win.C1InputPanel.BreakType.None;
      this.inbSimulatorGain2.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
      this.inbSimulatorGain2.Name = "inbSimulatorGain2";
      this.inbSimulatorGain2.Validating += new System.ComponentModel.CancelEventHandler(this.inbSimulatorGain2_Validating);
      // 
      // lblSimulatorGain2Unit
      // 
      this.lblSimulatorGain2Unit.Break = C1.Win.C1InputPanel.BreakType.Row;
      this.lblSimulatorGain2Unit.Name = "lblSimulatorGain2Unit";
      this.lblSimulatorGain2Unit.Text = " ";
      // 
      // WSD9TestAnaInSetup
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.panMisc);
      this.Name = "WSD9TestAnaInSetup";
      this.Size = new System.Drawing.Size(454, 568);
      ((System.ComponentModel.ISupportInitialize)(this.panMisc)).EndInit();
      this.ResumeLayout(false);

    }

    #endregion

    private C1.Win.C1InputPanel.C1InputPanel panMisc;
    private C1.Win.C1InputPanel.InputGroupHeader ighGeneral;
    private C1.Win.C1InputPanel.InputCheckBox chkWriteProtected;
    private C1.Win.C1InputPanel.InputGroupHeader ighAnaInSelector;
    private C1.Win.C1InputPanel.InputCheckBox chkTestAnalog1In;
    private C1.Win.C1InputPanel.InputCheckBox chkTestAnalog2In;
    private C1.Win.C1InputPanel.InputGroupHeader ighTestSetup;
    private C1.Win.C1InputPanel.InputLabel lblStartVoltage;
    private C1.Win.C1InputPanel.InputNumericBox inbStartVoltage;
    private C1.Win.C1InputPanel.InputLabel lblStartVoltageUnit;
    private C1.Win.C1InputPanel.InputLabel lblEndVoltage;
    private C1.Win.C1InputPanel.InputNumericBox inbEndVoltage;
    private C1.Win.C1InputPanel.InputLabel lblEndVoltageUnit;
    private C1.Win.C1InputPanel.InputLabel lblVoltageIncrement;
    private C1.Win.C1InputPanel.InputNumericBox inbVoltageIncrement;
    private C1.Win.C1InputPanel.InputLabel lblVoltageIncrementUnit;
    private C1.Win.C1InputPanel.InputLabel lblTestDuration;
    private C1.Win.C1InputPanel.InputNumericBox inbTestDuration;
    private C1.Win.C1InputPanel.InputLabel lblTestDurationUnit;
    private C1.Win.C1InputPanel.InputLabel lblErrorLimit;
    private C1.Win.C1InputPanel.InputNumericBox inbErrorLimit;
    private C1.Win.C1InputPanel.InputLabel lblErrorLimitUnit;
    private C1.Win.C1InputPanel.InputLabel lblSimulatorGain1;
    private C1.Win.C1InputPanel.InputNumericBox inbSimulatorGain1;
    private C1.Win.C1InputPanel.InputLabel lblSimulatorGain1Unit;
    private C1.Win.C1InputPanel.InputGroupHeader ighSimulatorGain;
    private C1.Win.C1InputPanel.InputLabel lblSimulatorGain2;
    private C1.Win.C1InputPanel.InputNumericBox inbSimulatorGain2;
    private C1.Win.C1InputPanel.InputLabel lblSimulatorGain2Unit;
  }
}
