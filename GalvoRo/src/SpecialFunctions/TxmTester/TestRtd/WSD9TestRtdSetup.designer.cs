namespace GalvoRo.SpecialFunctions.TxmTester.TestRtd
{

	using System;	
	partial class WSD9TestRtdSetup
	{

		#region Component Designer generated code
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}		
		
		private System.ComponentModel.IContainer components;
		private C1.Win.C1InputPanel.C1InputPanel panMisc;
		private C1.Win.C1InputPanel.InputGroupHeader ighRTD1Resistors;
		private C1.Win.C1InputPanel.InputLabel lblRTD11Resistor;
		private C1.Win.C1InputPanel.InputNumericBox inbRTD11Resistor;
		private C1.Win.C1InputPanel.InputLabel lblRTD11ResistorUnit;
		private C1.Win.C1InputPanel.InputLabel lblRTD12Resistor;
		private C1.Win.C1InputPanel.InputNumericBox inbRTD12Resistor;
		private C1.Win.C1InputPanel.InputLabel lblRTD12ResistorUnit;
		private C1.Win.C1InputPanel.InputLabel lblRTD13Resistor;
		private C1.Win.C1InputPanel.InputNumericBox inbRTD13Resistor;
		private C1.Win.C1InputPanel.InputLabel lblRTD13ResistorUnit;
		private C1.Win.C1InputPanel.InputLabel lblRTD14Resistor;
		private C1.Win.C1InputPanel.InputNumericBox inbRTD14Resistor;
		private C1.Win.C1InputPanel.InputLabel lblRTD14ResistorUnit;
		private C1.Win.C1InputPanel.InputLabel lblRTD1Spacer;
		private C1.Win.C1InputPanel.InputCheckBox chkRTD1Execute;
		private C1.Win.C1InputPanel.InputGroupHeader ighRTD2Resistors;
		private C1.Win.C1InputPanel.InputLabel lblRTD21Resistor;
		private C1.Win.C1InputPanel.InputNumericBox inbRTD21Resistor;
		private C1.Win.C1InputPanel.InputLabel lblRTD21ResistorUnit;
		private C1.Win.C1InputPanel.InputLabel lblRTD22Resistor;
		private C1.Win.C1InputPanel.InputNumericBox inbRTD22Resistor;
		private C1.Win.C1InputPanel.InputLabel lblRTD22ResistorUnit;
		private C1.Win.C1InputPanel.InputLabel lblRTD23Resistor;
		private C1.Win.C1InputPanel.InputNumericBox inbRTD23Resistor;
		private C1.Win.C1InputPanel.InputLabel lblRTD23ResistorUnit;
		private C1.Win.C1InputPanel.InputLabel lblRTD24Resistor;
		private C1.Win.C1InputPanel.InputNumericBox inbRTD24Resistor;
		private C1.Win.C1InputPanel.InputLabel lblRTD24ResistorUnit;
		private C1.Win.C1InputPanel.InputLabel lblRTD2Spacer;
		private C1.Win.C1InputPanel.InputCheckBox chkRTD2Execute;
		private C1.Win.C1InputPanel.InputGroupHeader ighRTD1Constants;
		private C1.Win.C1InputPanel.InputLabel lblRTD1Offset;
		private C1.Win.C1InputPanel.InputNumericBox inbRTD1Offset;
		private C1.Win.C1InputPanel.InputLabel lblRTD1OffsetUnit;
		private C1.Win.C1InputPanel.InputLabel lblRTD1Slope;
		private C1.Win.C1InputPanel.InputNumericBox inbRTD1Slope;
		private C1.Win.C1InputPanel.InputLabel lblRTD1SlopeUnit;
		private C1.Win.C1InputPanel.InputGroupHeader ighRTD2Constants;
		private C1.Win.C1InputPanel.InputLabel lblRTD2Offset;
		private C1.Win.C1InputPanel.InputNumericBox inbRTD2Offset;
		private C1.Win.C1InputPanel.InputLabel lblRTD2OffsetUnit;
		private C1.Win.C1InputPanel.InputLabel lblRTD2Slope;
		private C1.Win.C1InputPanel.InputNumericBox inbRTD2Slope;
		private C1.Win.C1InputPanel.InputLabel lblRTD2SlopeUnit;
		private C1.Win.C1InputPanel.InputGroupHeader ighGeneral;
		private C1.Win.C1InputPanel.InputCheckBox chkWriteProtected;
		private C1.Win.C1InputPanel.InputLabel lblTestDuration;
		private C1.Win.C1InputPanel.InputNumericBox inbTestDuration;
		private C1.Win.C1InputPanel.InputLabel lblTestDurationUnit;
		private C1.Win.C1InputPanel.InputLabel inputLabel3;
		private C1.Win.C1InputPanel.InputGroupHeader ighError;
		private C1.Win.C1InputPanel.InputLabel lblErrorLimit;
		private C1.Win.C1InputPanel.InputNumericBox inbErrorLimit;
		private C1.Win.C1InputPanel.InputLabel lblErrorLimitUnit;		
		void InitializeComponent()
		{
			panMisc = new C1.Win.C1InputPanel.C1InputPanel();
			ighGeneral = new C1.Win.C1InputPanel.InputGroupHeader();
			chkWriteProtected = new C1.Win.C1InputPanel.InputCheckBox();
			lblTestDuration = new C1.Win.C1InputPanel.InputLabel();
			inbTestDuration = new C1.Win.C1InputPanel.InputNumericBox();
			lblTestDurationUnit = new C1.Win.C1InputPanel.InputLabel();
			inputLabel3 = new C1.Win.C1InputPanel.InputLabel();
			ighRTD1Resistors = new C1.Win.C1InputPanel.InputGroupHeader();
			lblRTD11Resistor = new C1.Win.C1InputPanel.InputLabel();
			inbRTD11Resistor = new C1.Win.C1InputPanel.InputNumericBox();
			lblRTD11ResistorUnit = new C1.Win.C1InputPanel.InputLabel();
			lblRTD12Resistor = new C1.Win.C1InputPanel.InputLabel();
			inbRTD12Resistor = new C1.Win.C1InputPanel.InputNumericBox();
			lblRTD12ResistorUnit = new C1.Win.C1InputPanel.InputLabel();
			lblRTD13Resistor = new C1.Win.C1InputPanel.InputLabel();
			inbRTD13Resistor = new C1.Win.C1InputPanel.InputNumericBox();
			lblRTD13ResistorUnit = new C1.Win.C1InputPanel.InputLabel();
			lblRTD14Resistor = new C1.Win.C1InputPanel.InputLabel();
			inbRTD14Resistor = new C1.Win.C1InputPanel.InputNumericBox();
			lblRTD14ResistorUnit = new C1.Win.C1InputPanel.InputLabel();
			lblRTD1Spacer = new C1.Win.C1InputPanel.InputLabel();
			chkRTD1Execute = new C1.Win.C1InputPanel.InputCheckBox();
			ighRTD2Resistors = new C1.Win.C1InputPanel.InputGroupHeader();
			lblRTD21Resistor = new C1.Win.C1InputPanel.InputLabel();
			inbRTD21Resistor = new C1.Win.C1InputPanel.InputNumericBox();
			lblRTD21ResistorUnit = new C1.Win.C1InputPanel.InputLabel();
			lblRTD22Resistor = new C1.Win.C1InputPanel.InputLabel();
			inbRTD22Resistor = new C1.Win.C1InputPanel.InputNumericBox();
			lblRTD22ResistorUnit = new C1.Win.C1InputPanel.InputLabel();
			lblRTD23Resistor = new C1.Win.C1InputPanel.InputLabel();
			inbRTD23Resistor = new C1.Win.C1InputPanel.InputNumericBox();
			lblRTD23ResistorUnit = new C1.Win.C1InputPanel.InputLabel();
			lblRTD24Resistor = new C1.Win.C1InputPanel.InputLabel();
			inbRTD24Resistor = new C1.Win.C1InputPanel.InputNumericBox();
			lblRTD24ResistorUnit = new C1.Win.C1InputPanel.InputLabel();
			lblRTD2Spacer = new C1.Win.C1InputPanel.InputLabel();
			chkRTD2Execute = new C1.Win.C1InputPanel.InputCheckBox();
			ighRTD1Constants = new C1.Win.C1InputPanel.InputGroupHeader();
			lblRTD1Offset = new C1.Win.C1InputPanel.InputLabel();
			inbRTD1Offset = new C1.Win.C1InputPanel.InputNumericBox();
			lblRTD1OffsetUnit = new C1.Win.C1InputPanel.InputLabel();
			lblRTD1Slope = new C1.Win.C1InputPanel.InputLabel();
			inbRTD1Slope = new C1.Win.C1InputPanel.InputNumericBox();
			lblRTD1SlopeUnit = new C1.Win.C1InputPanel.InputLabel();
			ighRTD2Constants = new C1.Win.C1InputPanel.InputGroupHeader();
			lblRTD2Offset = new C1.Win.C1InputPanel.InputLabel();
			inbRTD2Offset = new C1.Win.C1InputPanel.InputNumericBox();
			lblRTD2OffsetUnit = new C1.Win.C1InputPanel.InputLabel();
			lblRTD2Slope = new C1.Win.C1InputPanel.InputLabel();
			inbRTD2Slope = new C1.Win.C1InputPanel.InputNumericBox();
			lblRTD2SlopeUnit = new C1.Win.C1InputPanel.InputLabel();
			ighError = new C1.Win.C1InputPanel.InputGroupHeader();
			lblErrorLimit = new C1.Win.C1InputPanel.InputLabel();
			inbErrorLimit = new C1.Win.C1InputPanel.InputNumericBox();
			lblErrorLimitUnit = new C1.Win.C1InputPanel.InputLabel();
			((System.ComponentModel.ISupportInitialize)(panMisc)).BeginInit();
			this.SuspendLayout();
			panMisc.AutoSizeElement = C1.Framework.AutoSizeElement.Both;
			panMisc.CapturedElement = null;
			panMisc.Dock = System.Windows.Forms.DockStyle.Fill;
			panMisc.Font = new System.Drawing.Font("Segoe UI", 9F);
			panMisc.Items.Add(ighGeneral);
			panMisc.Items.Add(chkWriteProtected);
			panMisc.Items.Add(lblTestDuration);
			panMisc.Items.Add(inbTestDuration);
			panMisc.Items.Add(lblTestDurationUnit);
			panMisc.Items.Add(inputLabel3);
			panMisc.Items.Add(ighRTD1Resistors);
			panMisc.Items.Add(lblRTD11Resistor);
			panMisc.Items.Add(inbRTD11Resistor);
			panMisc.Items.Add(lblRTD11ResistorUnit);
			panMisc.Items.Add(lblRTD12Resistor);
			panMisc.Items.Add(inbRTD12Resistor);
			panMisc.Items.Add(lblRTD12ResistorUnit);
			panMisc.Items.Add(lblRTD13Resistor);
			panMisc.Items.Add(inbRTD13Resistor);
			panMisc.Items.Add(lblRTD13ResistorUnit);
			panMisc.Items.Add(lblRTD14Resistor);
			panMisc.Items.Add(inbRTD14Resistor);
			panMisc.Items.Add(lblRTD14ResistorUnit);
			panMisc.Items.Add(lblRTD1Spacer);
			panMisc.Items.Add(chkRTD1Execute);
			panMisc.Items.Add(ighRTD2Resistors);
			panMisc.Items.Add(lblRTD21Resistor);
			panMisc.Items.Add(inbRTD21Resistor);
			panMisc.Items.Add(lblRTD21ResistorUnit);
			panMisc.Items.Add(lblRTD22Resistor);
			panMisc.Items.Add(inbRTD22Resistor);
			panMisc.Items.Add(lblRTD22ResistorUnit);
			panMisc.Items.Add(lblRTD23Resistor);
			panMisc.Items.Add(inbRTD23Resistor);
			panMisc.Items.Add(lblRTD23ResistorUnit);
			panMisc.Items.Add(lblRTD24Resistor);
			panMisc.Items.Add(inbRTD24Resistor);
			panMisc.Items.Add(lblRTD24ResistorUnit);
			panMisc.Items.Add(lblRTD2Spacer);
			panMisc.Items.Add(chkRTD2Execute);
			panMisc.Items.Add(ighRTD1Constants);
			panMisc.Items.Add(lblRTD1Offset);
			panMisc.Items.Add(inbRTD1Offset);
			panMisc.Items.Add(lblRTD1OffsetUnit);
			panMisc.Items.Add(lblRTD1Slope);
			panMisc.Items.Add(inbRTD1Slope);
			panMisc.Items.Add(lblRTD1SlopeUnit);
			panMisc.Items.Add(ighRTD2Constants);
			panMisc.Items.Add(lblRTD2Offset);
			panMisc.Items.Add(inbRTD2Offset);
			panMisc.Items.Add(lblRTD2OffsetUnit);
			panMisc.Items.Add(lblRTD2Slope);
			panMisc.Items.Add(inbRTD2Slope);
			panMisc.Items.Add(lblRTD2SlopeUnit);
			panMisc.Items.Add(ighError);
			panMisc.Items.Add(lblErrorLimit);
			panMisc.Items.Add(inbErrorLimit);
			panMisc.Items.Add(lblErrorLimitUnit);
			panMisc.Location = new System.Drawing.Point(0, 0);
			panMisc.Name = "panMisc";
			panMisc.Size = new System.Drawing.Size(484, 602);
			panMisc.TabIndex = 0;
			panMisc.VisualStyle = C1.Win.C1InputPanel.VisualStyle.Custom;
			ighGeneral.Collapsible = true;
			ighGeneral.Name = "ighGeneral";
			ighGeneral.Text = "General";
			chkWriteProtected.Name = "chkWriteProtected";
			chkWriteProtected.Text = "Enable modification";
			chkWriteProtected.CheckedChanged += new System.EventHandler(this.chkWriteProtected_CheckedChanged);
			lblTestDuration.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
			lblTestDuration.Name = "lblTestDuration";
			lblTestDuration.Text = "Duration of a single run:";
			lblTestDuration.Width = 200;
			inbTestDuration.Break = C1.Win.C1InputPanel.BreakType.None;
			inbTestDuration.Maximum = new System.Decimal(new int[] {200, 0, 0, 0});
			inbTestDuration.Name = "inbTestDuration";
			lblTestDurationUnit.Break = C1.Win.C1InputPanel.BreakType.Row;
			lblTestDurationUnit.Name = "lblTestDurationUnit";
			lblTestDurationUnit.Text = "s";
			inputLabel3.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
			inputLabel3.Name = "inputLabel3";
			inputLabel3.Width = 200;
			ighRTD1Resistors.Collapsible = true;
			ighRTD1Resistors.Name = "ighRTD1Resistors";
			ighRTD1Resistors.Text = "RTD1 Resistor values in Simulator";
			lblRTD11Resistor.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
			lblRTD11Resistor.Name = "lblRTD11Resistor";
			lblRTD11Resistor.Text = "Resistor 1 (82 Ω)";
			lblRTD11Resistor.Width = 200;
			inbRTD11Resistor.Break = C1.Win.C1InputPanel.BreakType.None;
			inbRTD11Resistor.Maximum = new System.Decimal(new int[] {200, 0, 0, 0});
			inbRTD11Resistor.Name = "inbRTD11Resistor";
			inbRTD11Resistor.Validating += new System.ComponentModel.CancelEventHandler(this.inbRTD11Resistor_Validating);
			lblRTD11ResistorUnit.Break = C1.Win.C1InputPanel.BreakType.Row;
			lblRTD11ResistorUnit.Name = "lblRTD11ResistorUnit";
			lblRTD11ResistorUnit.Text = "Ω";
			lblRTD12Resistor.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
			lblRTD12Resistor.Name = "lblRTD12Resistor";
			lblRTD12Resistor.Text = "Resistor 2 (100 Ω)";
			lblRTD12Resistor.Width = 200;
			inbRTD12Resistor.Break = C1.Win.C1InputPanel.BreakType.None;
			inbRTD12Resistor.Maximum = new System.Decimal(new int[] {200, 0, 0, 0});
			inbRTD12Resistor.Name = "inbRTD12Resistor";
			inbRTD12Resistor.Validating += new System.ComponentModel.CancelEventHandler(this.inbRTD12Resistor_Validating);
			lblRTD12ResistorUnit.Break = C1.Win.C1InputPanel.BreakType.Row;
			lblRTD12ResistorUnit.Name = "lblRTD12ResistorUnit";
			lblRTD12ResistorUnit.Text = "Ω";
			lblRTD13Resistor.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
			lblRTD13Resistor.Name = "lblRTD13Resistor";
			lblRTD13Resistor.Text = "Resistor 3 (110 Ω)";
			lblRTD13Resistor.Width = 200;
			inbRTD13Resistor.Break = C1.Win.C1InputPanel.BreakType.None;
			inbRTD13Resistor.Maximum = new System.Decimal(new int[] {200, 0, 0, 0});
			inbRTD13Resistor.Name = "inbRTD13Resistor";
			inbRTD13Resistor.Validating += new System.ComponentModel.CancelEventHandler(this.inbRTD13Resistor_Validating);
			lblRTD13ResistorUnit.Break = C1.Win.C1InputPanel.BreakType.Row;
			lblRTD13ResistorUnit.Name = "lblRTD13ResistorUnit";
			lblRTD13ResistorUnit.Text = "Ω";
			lblRTD14Resistor.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
			lblRTD14Resistor.Name = "lblRTD14Resistor";
			lblRTD14Resistor.Text = "Resistor 4 (171 Ω)";
			lblRTD14Resistor.Width = 200;
			inbRTD14Resistor.Break = C1.Win.C1InputPanel.BreakType.None;
			inbRTD14Resistor.Maximum = new System.Decimal(new int[] {200, 0, 0, 0});
			inbRTD14Resistor.Name = "inbRTD14Resistor";
			inbRTD14Resistor.Validating += new System.ComponentModel.CancelEventHandler(this.inbRTD14Resistor_Validating);
			lblRTD14ResistorUnit.Break = C1.Win.C1InputPanel.BreakType.Row;
			lblRTD14ResistorUnit.Name = "lblRTD14ResistorUnit";
			lblRTD14ResistorUnit.Text = "Ω";
			lblRTD1Spacer.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
			lblRTD1Spacer.Name = "lblRTD1Spacer";
			lblRTD1Spacer.Width = 200;
			chkRTD1Execute.Name = "chkRTD1Execute";
			chkRTD1Execute.Text = "Execute RTD1 channel test";
			ighRTD2Resistors.Collapsible = true;
			ighRTD2Resistors.Name = "ighRTD2Resistors";
			ighRTD2Resistors.Text = "RTD2 Resistor values in Simulator";
			lblRTD21Resistor.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
			lblRTD21Resistor.Name = "lblRTD21Resistor";
			lblRTD21Resistor.Text = "Resistor 1 (82 Ω)";
			lblRTD21Resistor.Width = 200;
			inbRTD21Resistor.Break = C1.Win.C1InputPanel.BreakType.None;
			inbRTD21Resistor.Maximum = new System.Decimal(new int[] {200, 0, 0, 0});
			inbRTD21Resistor.Name = "inbRTD21Resistor";
			inbRTD21Resistor.Validating += new System.ComponentModel.CancelEventHandler(this.inbRTD21Resistor_Validating);
			lblRTD21ResistorUnit.Break = C1.Win.C1InputPanel.BreakType.Row;
			lblRTD21ResistorUnit.Name = "lblRTD21ResistorUnit";
			lblRTD21ResistorUnit.Text = "Ω";
			lblRTD22Resistor.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
			lblRTD22Resistor.Name = "lblRTD22Resistor";
			lblRTD22Resistor.Text = "Resistor 2 (100 Ω)";
			lblRTD22Resistor.Width = 200;
			inbRTD22Resistor.Break = C1.Win.C1InputPanel.BreakType.None;
			inbRTD22Resistor.Maximum = new System.Decimal(new int[] {200, 0, 0, 0});
			inbRTD22Resistor.Name = "inbRTD22Resistor";
			inbRTD22Resistor.Validating += new System.ComponentModel.CancelEventHandler(this.inbRTD22Resistor_Validating);
			lblRTD22ResistorUnit.Break = C1.Win.C1InputPanel.BreakType.Row;
			lblRTD22ResistorUnit.Name = "lblRTD22ResistorUnit";
			lblRTD22ResistorUnit.Text = "Ω";
			lblRTD23Resistor.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
			lblRTD23Resistor.Name = "lblRTD23Resistor";
			lblRTD23Resistor.Text = "Resistor 3 (110 Ω)";
			lblRTD23Resistor.Width = 200;
			inbRTD23Resistor.Break = C1.Win.C1InputPanel.BreakType.None;
			inbRTD23Resistor.Maximum = new System.Decimal(new int[] {200, 0, 0, 0});
			inbRTD23Resistor.Name = "inbRTD23Resistor";
			inbRTD23Resistor.Validating += new System.ComponentModel.CancelEventHandler(this.inbRTD23Resistor_Validating);
			lblRTD23ResistorUnit.Break = C1.Win.C1InputPanel.BreakType.Row;
			lblRTD23ResistorUnit.Name = "lblRTD23ResistorUnit";
			lblRTD23ResistorUnit.Text = "Ω";
			lblRTD24Resistor.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
			lblRTD24Resistor.Name = "lblRTD24Resistor";
			lblRTD24Resistor.Text = "Resistor 4 (171 Ω)";
			lblRTD24Resistor.Width = 200;
			inbRTD24Resistor.Break = C1.Win.C1InputPanel.BreakType.None;
			inbRTD24Resistor.Maximum = new System.Decimal(new int[] {200, 0, 0, 0});
			inbRTD24Resistor.Name = "inbRTD24Resistor";
			inbRTD24Resistor.Validating += new System.ComponentModel.CancelEventHandler(this.inbRTD24Resistor_Validating);
			lblRTD24ResistorUnit.Break = C1.Win.C1InputPanel.BreakType.Row;
			lblRTD24ResistorUnit.Name = "lblRTD24ResistorUnit";
			lblRTD24ResistorUnit.Text = "Ω";
			lblRTD2Spacer.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
			lblRTD2Spacer.Name = "lblRTD2Spacer";
			lblRTD2Spacer.Width = 200;
			chkRTD2Execute.Name = "chkRTD2Execute";
			chkRTD2Execute.Text = "Execute RTD2 channel test";
			ighRTD1Constants.Collapsible = true;
			ighRTD1Constants.Name = "ighRTD1Constants";
			ighRTD1Constants.Text = "RTD1 Linearization Constants in Transmitter";
			lblRTD1Offset.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
			lblRTD1Offset.Name = "lblRTD1Offset";
			lblRTD1Offset.Text = "Offset (T1c):";
			lblRTD1Offset.Width = 200;
			inbRTD1Offset.Break = C1.Win.C1InputPanel.BreakType.None;
			inbRTD1Offset.Maximum = new System.Decimal(new int[] {
			100000000,
			0,
			0,
			0});
			inbRTD1Offset.Minimum = new System.Decimal(new int[] {
			100000000,
			0,
			0,
			-2147483648});
			inbRTD1Offset.Name = "inbRTD1Offset";
			inbRTD1Offset.Validating += new System.ComponentModel.CancelEventHandler(this.inbRTD1Offset_Validating);
			lblRTD1OffsetUnit.Break = C1.Win.C1InputPanel.BreakType.Row;
			lblRTD1OffsetUnit.Name = "lblRTD1OffsetUnit";
			lblRTD1OffsetUnit.Text = "°C";
			lblRTD1Slope.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
			lblRTD1Slope.Name = "lblRTD1Slope";
			lblRTD1Slope.Text = "Slope (T1C):";
			lblRTD1Slope.Width = 200;
			inbRTD1Slope.Break = C1.Win.C1InputPanel.BreakType.None;
			inbRTD1Slope.Maximum = new System.Decimal(new int[] {
			100000000,
			0,
			0,
			0});
			inbRTD1Slope.Minimum = new System.Decimal(new int[] {
			100000000,
			0,
			0,
			-2147483648});
			inbRTD1Slope.Name = "inbRTD1Slope";
			inbRTD1Slope.Validating += new System.ComponentModel.CancelEventHandler(this.inbRTD1Slope_Validating);
			lblRTD1SlopeUnit.Break = C1.Win.C1InputPanel.BreakType.Row;
			lblRTD1SlopeUnit.Name = "lblRTD1SlopeUnit";
			lblRTD1SlopeUnit.Text = "    ";
			ighRTD2Constants.Collapsible = true;
			ighRTD2Constants.Name = "ighRTD2Constants";
			ighRTD2Constants.Text = "RTD2 Linearization Constants in Transmitter";
			lblRTD2Offset.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
			lblRTD2Offset.Name = "lblRTD2Offset";
			lblRTD2Offset.Text = "Offset (T2c):";
			lblRTD2Offset.Width = 200;
			inbRTD2Offset.Break = C1.Win.C1InputPanel.BreakType.None;
			inbRTD2Offset.Maximum = new System.Decimal(new int[] {
			100000000,
			0,
			0,
			0});
			inbRTD2Offset.Minimum = new System.Decimal(new int[] {
			100000000,
			0,
			0,
			-2147483648});
			inbRTD2Offset.Name = "inbRTD2Offset";
			inbRTD2Offset.Validating += new System.ComponentModel.CancelEventHandler(this.inbRTD2Offset_Validating);
			lblRTD2OffsetUnit.Break = C1.Win.C1InputPanel.BreakType.Row;
			lblRTD2OffsetUnit.Name = "lblRTD2OffsetUnit";
			lblRTD2OffsetUnit.Text = "°C";
			lblRTD2Slope.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
			lblRTD2Slope.Name = "lblRTD2Slope";
			lblRTD2Slope.Text = "Slope (T2C):";
			lblRTD2Slope.Width = 200;
			inbRTD2Slope.Break = C1.Win.C1InputPanel.BreakType.None;
			inbRTD2Slope.Maximum = new System.Decimal(new int[] {
			100000000,
			0,
			0,
			0});
			inbRTD2Slope.Minimum = new System.Decimal(new int[] {
			100000000,
			0,
			0,
			-2147483648});
			inbRTD2Slope.Name = "inbRTD2Slope";
			inbRTD2Slope.Validating += new System.ComponentModel.CancelEventHandler(this.inbRTD2Slope_Validating);
			lblRTD2SlopeUnit.Break = C1.Win.C1InputPanel.BreakType.Row;
			lblRTD2SlopeUnit.Name = "lblRTD2SlopeUnit";
			lblRTD2SlopeUnit.Text = "    ";
			ighError.Collapsible = true;
			ighError.Name = "ighError";
			ighError.Text = "Error limits";
			lblErrorLimit.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
			lblErrorLimit.Name = "lblErrorLimit";
			lblErrorLimit.Text = "Error limit:";
			lblErrorLimit.Width = 200;
			inbErrorLimit.Break = C1.Win.C1InputPanel.BreakType.None;
			inbErrorLimit.Maximum = new System.Decimal(new int[] {
			100000000,
			0,
			0,
			0});
			inbErrorLimit.Minimum = new System.Decimal(new int[] {
			100000000,
			0,
			0,
			-2147483648});
			inbErrorLimit.Name = "inbErrorLimit";
			inbErrorLimit.Validating += new System.ComponentModel.CancelEventHandler(this.inbErrorLimit_Validating);
			lblErrorLimitUnit.Break = C1.Win.C1InputPanel.BreakType.Row;
			lblErrorLimitUnit.Name = "lblErrorLimitUnit";
			lblErrorLimitUnit.Text = "°C";
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(panMisc);
			this.Name = "WSD9TestRtdSetup";
			this.Size = new System.Drawing.Size(484, 602);
			((System.ComponentModel.ISupportInitialize)(panMisc)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
