namespace GalvoRo.SpecialFunctions.TxmTester.TestFreqOut
{
    partial class WSD9TestFreqOutSetup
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

        private void InitializeComponent()
        {
            this.panMisc = new C1.Win.C1InputPanel.C1InputPanel();
            this.ighGeneral = new C1.Win.C1InputPanel.InputGroupHeader();
            this.chkWriteProtected = new C1.Win.C1InputPanel.InputCheckBox();
            this.ighTestSetup = new C1.Win.C1InputPanel.InputGroupHeader();
            this.lblStartFreqOut = new C1.Win.C1InputPanel.InputLabel();
            this.inbStartFreqOut = new C1.Win.C1InputPanel.InputNumericBox();
            this.lblStartFreqOutUnit = new C1.Win.C1InputPanel.InputLabel();
            this.lblEndFreqOut = new C1.Win.C1InputPanel.InputLabel();
            this.inbEndFreqOut = new C1.Win.C1InputPanel.InputNumericBox();
            this.lblEndFreqOutUnit = new C1.Win.C1InputPanel.InputLabel();
            this.lblFreqOutIncrement = new C1.Win.C1InputPanel.InputLabel();
            this.inbFreqOutIncrement = new C1.Win.C1InputPanel.InputNumericBox();
            this.lblFreqOutIncrementUnit = new C1.Win.C1InputPanel.InputLabel();
            this.lblTestDuration = new C1.Win.C1InputPanel.InputLabel();
            this.inbTestDuration = new C1.Win.C1InputPanel.InputNumericBox();
            this.lblTestDurationUnit = new C1.Win.C1InputPanel.InputLabel();
            this.lblErrorLimit = new C1.Win.C1InputPanel.InputLabel();
            this.inbErrorLimit = new C1.Win.C1InputPanel.InputNumericBox();
            this.lblErrorLimitUnit = new C1.Win.C1InputPanel.InputLabel();
            ((System.ComponentModel.ISupportInitialize)(this.panMisc)).BeginInit();
            this.SuspendLayout();
            // panMisc
            this.panMisc.AutoSizeElement = C1.Framework.AutoSizeElement.Both;
            this.panMisc.CapturedElement = null;
            this.panMisc.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panMisc.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.panMisc.Items.Add(this.ighGeneral);
            this.panMisc.Items.Add(this.chkWriteProtected);
            this.panMisc.Items.Add(this.ighTestSetup);
            this.panMisc.Items.Add(this.lblStartFreqOut);
            this.panMisc.Items.Add(this.inbStartFreqOut);
            this.panMisc.Items.Add(this.lblStartFreqOutUnit);
            this.panMisc.Items.Add(this.lblEndFreqOut);
            this.panMisc.Items.Add(this.inbEndFreqOut);
            this.panMisc.Items.Add(this.lblEndFreqOutUnit);
            this.panMisc.Items.Add(this.lblFreqOutIncrement);
            this.panMisc.Items.Add(this.inbFreqOutIncrement);
            this.panMisc.Items.Add(this.lblFreqOutIncrementUnit);
            this.panMisc.Items.Add(this.lblTestDuration);
            this.panMisc.Items.Add(this.inbTestDuration);
            this.panMisc.Items.Add(this.lblTestDurationUnit);
            this.panMisc.Items.Add(this.lblErrorLimit);
            this.panMisc.Items.Add(this.inbErrorLimit);
            this.panMisc.Items.Add(this.lblErrorLimitUnit);
            this.panMisc.Location = new System.Drawing.Point(0, 0);
            this.panMisc.Name = "panMisc";
            this.panMisc.Size = new System.Drawing.Size(404, 500);
            this.panMisc.TabIndex = 1;
            this.panMisc.VisualStyle = C1.Win.C1InputPanel.VisualStyle.Custom;
            // ighGeneral
            this.ighGeneral.Collapsible = true;
            this.ighGeneral.Name = "ighGeneral";
            this.ighGeneral.Text = "General";
            // chkWriteProtected
            this.chkWriteProtected.Name = "chkWriteProtected";
            this.chkWriteProtected.Text = "Write protected";
            this.chkWriteProtected.CheckedChanged += new System.EventHandler(this.chkWriteProtected_CheckedChanged);
            // ighTestSetup
            this.ighTestSetup.Collapsible = true;
            this.ighTestSetup.Name = "ighTestSetup";
            this.ighTestSetup.Text = "Frequency output test setup";
            // lblStartFreqOut
            this.lblStartFreqOut.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.lblStartFreqOut.Name = "lblStartFreqOut";
            this.lblStartFreqOut.Text = "Start Frequency:";
            this.lblStartFreqOut.Width = 200;
            // inbStartFreqOut
            this.inbStartFreqOut.Break = C1.Win.C1InputPanel.BreakType.None;
            this.inbStartFreqOut.Maximum = new decimal(new int[] { 22, 0, 0, 0 });
            this.inbStartFreqOut.Name = "inbStartFreqOut";
            this.inbStartFreqOut.Validating += new System.ComponentModel.CancelEventHandler(this.inbStartFreqOut_Validating);
            // lblStartFreqOutUnit
            this.lblStartFreqOutUnit.Break = C1.Win.C1InputPanel.BreakType.Row;
            this.lblStartFreqOutUnit.Name = "lblStartFreqOutUnit";
            this.lblStartFreqOutUnit.Text = "Hz";
            // lblEndFreqOut
            this.lblEndFreqOut.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.lblEndFreqOut.Name = "lblEndFreqOut";
            this.lblEndFreqOut.Text = "End Frequency:";
            this.lblEndFreqOut.Width = 200;
            // inbEndFreqOut
            this.inbEndFreqOut.Break = C1.Win.C1InputPanel.BreakType.None;
            this.inbEndFreqOut.Maximum = new decimal(new int[] { 22, 0, 0, 0 });
            this.inbEndFreqOut.Name = "inbEndFreqOut";
            this.inbEndFreqOut.Validating += new System.ComponentModel.CancelEventHandler(this.inbEndFreqOut_Validating);
            // lblEndFreqOutUnit
            this.lblEndFreqOutUnit.Break = C1.Win.C1InputPanel.BreakType.Row;
            this.lblEndFreqOutUnit.Name = "lblEndFreqOutUnit";
            this.lblEndFreqOutUnit.Text = "Hz";
            // lblFreqOutIncrement
            this.lblFreqOutIncrement.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.lblFreqOutIncrement.Name = "lblFreqOutIncrement";
            this.lblFreqOutIncrement.Text = "Frequency increment:";
            this.lblFreqOutIncrement.Width = 200;
            // inbFreqOutIncrement
            this.inbFreqOutIncrement.Break = C1.Win.C1InputPanel.BreakType.None;
            this.inbFreqOutIncrement.Maximum = new decimal(new int[] { 22, 0, 0, 0 });
            this.inbFreqOutIncrement.Name = "inbFreqOutIncrement";
            this.inbFreqOutIncrement.Validating += new System.ComponentModel.CancelEventHandler(this.inbFreqOutIncrement_Validating);
            // lblFreqOutIncrementUnit
            this.lblFreqOutIncrementUnit.Break = C1.Win.C1InputPanel.BreakType.Row;
            this.lblFreqOutIncrementUnit.Name = "lblFreqOutIncrementUnit";
            this.lblFreqOutIncrementUnit.Text = "Hz";
            // lblTestDuration
            this.lblTestDuration.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.lblTestDuration.Name = "lblTestDuration";
            this.lblTestDuration.Text = "Duration of a single run:";
            this.lblTestDuration.Width = 200;
            // inbTestDuration
            this.inbTestDuration.Break = C1.Win.C1InputPanel.BreakType.None;
            this.inbTestDuration.Maximum = new decimal(new int[] { 10000000, 0, 0, 0 });
            this.inbTestDuration.Name = "inbTestDuration";
            this.inbTestDuration.Validating += new System.ComponentModel.CancelEventHandler(this.inbTestDuration_Validating);
            // lblTestDurationUnit
            this.lblTestDurationUnit.Break = C1.Win.C1InputPanel.BreakType.Row;
            this.lblTestDurationUnit.Name = "lblTestDurationUnit";
            this.lblTestDurationUnit.Text = "s";
            // lblErrorLimit
            this.lblErrorLimit.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.lblErrorLimit.Name = "lblErrorLimit";
            this.lblErrorLimit.Text = "Error limit:";
            this.lblErrorLimit.Width = 200;
            // inbErrorLimit
            this.inbErrorLimit.Break = C1.Win.C1InputPanel.BreakType.None;
            this.inbErrorLimit.Increment = new decimal(new int[] { 1, 0, 0, 131072 });
            this.inbErrorLimit.Name = "inbErrorLimit";
            this.inbErrorLimit.Validating += new System.ComponentModel.CancelEventHandler(this.inbErrorLimit_Validating);
            // lblErrorLimitUnit
            this.lblErrorLimitUnit.Break = C1.Win.C1InputPanel.BreakType.Row;
            this.lblErrorLimitUnit.Name = "lblErrorLimitUnit";
            this.lblErrorLimitUnit.Text = "Hz";
            // WSD9TestFreqOutSetup
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panMisc);
            this.Name = "WSD9TestFreqOutSetup";
            this.Size = new System.Drawing.Size(404, 500);
            ((System.ComponentModel.ISupportInitialize)(this.panMisc)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private C1.Win.C1InputPanel.C1InputPanel panMisc;
        private C1.Win.C1InputPanel.InputGroupHeader ighGeneral;
        private C1.Win.C1InputPanel.InputCheckBox chkWriteProtected;
        private C1.Win.C1InputPanel.InputGroupHeader ighTestSetup;
        private C1.Win.C1InputPanel.InputLabel lblStartFreqOut;
        private C1.Win.C1InputPanel.InputNumericBox inbStartFreqOut;
        private C1.Win.C1InputPanel.InputLabel lblStartFreqOutUnit;
        private C1.Win.C1InputPanel.InputLabel lblEndFreqOut;
        private C1.Win.C1InputPanel.InputNumericBox inbEndFreqOut;
        private C1.Win.C1InputPanel.InputLabel lblEndFreqOutUnit;
        private C1.Win.C1InputPanel.InputLabel lblFreqOutIncrement;
        private C1.Win.C1InputPanel.InputNumericBox inbFreqOutIncrement;
        private C1.Win.C1InputPanel.InputLabel lblFreqOutIncrementUnit;
        private C1.Win.C1InputPanel.InputLabel lblTestDuration;
        private C1.Win.C1InputPanel.InputNumericBox inbTestDuration;
        private C1.Win.C1InputPanel.InputLabel lblTestDurationUnit;
        private C1.Win.C1InputPanel.InputLabel lblErrorLimit;
        private C1.Win.C1InputPanel.InputNumericBox inbErrorLimit;
        private C1.Win.C1InputPanel.InputLabel lblErrorLimitUnit;
    }
}
