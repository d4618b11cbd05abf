namespace BrivaNo
{
    partial class WSD9FormScaleDialog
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
            this.sizerMisc = new C1.Win.C1Sizer.C1Sizer();
            this.ipanGeneral = new C1.Win.C1InputPanel.C1InputPanel();
            this.grpInput = new C1.Win.C1InputPanel.InputGroupHeader();
            this.lblValue = new C1.Win.C1InputPanel.InputLabel();
            this.inbValue = new C1.Win.C1InputPanel.InputNumericBox();
            this.lblValueUnit = new C1.Win.C1InputPanel.InputLabel();
            this.butReadScale = new C1.Win.C1InputPanel.InputButton();
            this.lblSacleFactor = new C1.Win.C1InputPanel.InputLabel();
            this.inbScaleFactor = new C1.Win.C1InputPanel.InputNumericBox();
            this.lblBuoyancyFactor = new C1.Win.C1InputPanel.InputLabel();
            this.inbBuoyancyFactor = new C1.Win.C1InputPanel.InputNumericBox();
            this.grpCorrectedMass = new C1.Win.C1InputPanel.InputGroupHeader();
            this.lblValueCorrected = new C1.Win.C1InputPanel.InputLabel();
            this.inbValueCorrected = new C1.Win.C1InputPanel.InputNumericBox();
            this.lblValueCorrectedUnit = new C1.Win.C1InputPanel.InputLabel();
            this.grpComStatus = new C1.Win.C1InputPanel.InputGroupHeader();
            this.lblScaleInfo = new C1.Win.C1InputPanel.InputLabel();
            this.pbarReadProgress = new C1.Win.C1InputPanel.InputProgressBar();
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
            this.sizerMisc.GridDefinition = "86.0377358490566:False:False;9.43396226415094:False:True;\t57.1059431524548:False:False;19.3798449612403:False:True;19.3798449612403:False:True;";
            this.sizerMisc.Location = new System.Drawing.Point(0, 0);
            this.sizerMisc.Name = "sizerMisc";
            this.sizerMisc.Size = new System.Drawing.Size(387, 265);
            this.sizerMisc.TabIndex = 1;
            this.sizerMisc.Text = "c1Sizer1";
            // 
            // ipanGeneral
            // 
            this.ipanGeneral.AutoSizeElement = C1.Framework.AutoSizeElement.Both;
            this.ipanGeneral.CapturedElement = null;
            this.ipanGeneral.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.ipanGeneral.Items.Add(this.grpInput);
            this.ipanGeneral.Items.Add(this.lblValue);
            this.ipanGeneral.Items.Add(this.inbValue);
            this.ipanGeneral.Items.Add(this.lblValueUnit);
            this.ipanGeneral.Items.Add(this.butReadScale);
            this.ipanGeneral.Items.Add(this.lblSacleFactor);
            this.ipanGeneral.Items.Add(this.inbScaleFactor);
            this.ipanGeneral.Items.Add(this.lblBuoyancyFactor);
            this.ipanGeneral.Items.Add(this.inbBuoyancyFactor);
            this.ipanGeneral.Items.Add(this.grpCorrectedMass);
            this.ipanGeneral.Items.Add(this.lblValueCorrected);
            this.ipanGeneral.Items.Add(this.inbValueCorrected);
            this.ipanGeneral.Items.Add(this.lblValueCorrectedUnit);
            this.ipanGeneral.Items.Add(this.grpComStatus);
            this.ipanGeneral.Items.Add(this.lblScaleInfo);
            this.ipanGeneral.Items.Add(this.pbarReadProgress);
            this.ipanGeneral.Location = new System.Drawing.Point(4, 4);
            this.ipanGeneral.Name = "ipanGeneral";
            this.ipanGeneral.Size = new System.Drawing.Size(379, 228);
            this.ipanGeneral.TabIndex = 13;
            this.ipanGeneral.VisualStyle = C1.Win.C1InputPanel.VisualStyle.Custom;
            // 
            // grpInput
            // 
            this.grpInput.Collapsible = true;
            this.grpInput.Name = "grpInput";
            this.grpInput.Text = "Input measured mass";
            // 
            // lblValue
            // 
            this.lblValue.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.lblValue.Name = "lblValue";
            this.lblValue.Text = "Measured mass:";
            this.lblValue.Width = 150;
            // 
            // inbValue
            // 
            this.inbValue.Break = C1.Win.C1InputPanel.BreakType.None;
            this.inbValue.Maximum = new decimal(new int[] { -1530494976, 232830, 0, 0 });
            this.inbValue.Name = "inbValue";
            this.inbValue.ShowSpinButtons = false;
            this.inbValue.Width = 120;
            this.inbValue.ValueChanged += new System.EventHandler(this.inbValue_ValueChanged);
            // 
            // lblValueUnit
            // 
            this.lblValueUnit.Name = "lblValueUnit";
            this.lblValueUnit.Text = "kg";
            // 
            // butReadScale
            // 
            this.butReadScale.Image = global::BrivaNo.Properties.Resources.Scale16x16;
            this.butReadScale.Name = "butReadScale";
            this.butReadScale.TabStop = false;
            this.butReadScale.Text = "Read";
            this.butReadScale.Click += new System.EventHandler(this.butReadScale_Click);
            // 
            // lblSacleFactor
            // 
            this.lblSacleFactor.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.lblSacleFactor.Name = "lblSacleFactor";
            this.lblSacleFactor.Text = "Scale Factor:";
            this.lblSacleFactor.Width = 150;
            // 
            // inbScaleFactor
            // 
            this.inbScaleFactor.Maximum = new decimal(new int[] { -1530494976, 232830, 0, 0 });
            this.inbScaleFactor.Name = "inbScaleFactor";
            this.inbScaleFactor.ShowSpinButtons = false;
            this.inbScaleFactor.Width = 120;
            this.inbScaleFactor.ValueChanged += new System.EventHandler(this.inbScaleFactor_ValueChanged);
            // 
            // lblBuoyancyFactor
            // 
            this.lblBuoyancyFactor.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.lblBuoyancyFactor.Name = "lblBuoyancyFactor";
            this.lblBuoyancyFactor.Text = "Buoyancy Factor:";
            this.lblBuoyancyFactor.Width = 150;
            // 
            // inbBuoyancyFactor
            // 
            this.inbBuoyancyFactor.Maximum = new decimal(new int[] { -1530494976, 232830, 0, 0 });
            this.inbBuoyancyFactor.Name = "inbBuoyancyFactor";
            this.inbBuoyancyFactor.ShowSpinButtons = false;
            this.inbBuoyancyFactor.Width = 120;
            this.inbBuoyancyFactor.ValueChanged += new System.EventHandler(this.inbBuoyancyFactor_ValueChanged);
            // 
            // grpCorrectedMass
            // 
            this.grpCorrectedMass.Collapsible = true;
            this.grpCorrectedMass.Name = "grpCorrectedMass";
            this.grpCorrectedMass.Text = "Corrected mass";
            // 
            // lblValueCorrected
            // 
            this.lblValueCorrected.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.lblValueCorrected.Name = "lblValueCorrected";
            this.lblValueCorrected.Text = "Corrected mass:";
            this.lblValueCorrected.Width = 150;
            // 
            // inbValueCorrected
            // 
            this.inbValueCorrected.Break = C1.Win.C1InputPanel.BreakType.None;
            this.inbValueCorrected.Maximum = new decimal(new int[] { -1530494976, 232830, 0, 0 });
            this.inbValueCorrected.Name = "inbValueCorrected";
            this.inbValueCorrected.ReadOnly = true;
            this.inbValueCorrected.ShowSpinButtons = false;
            this.inbValueCorrected.Width = 120;
            // 
            // lblValueCorrectedUnit
            // 
            this.lblValueCorrectedUnit.Break = C1.Win.C1InputPanel.BreakType.Row;
            this.lblValueCorrectedUnit.Name = "lblValueCorrectedUnit";
            this.lblValueCorrectedUnit.Text = "kg";
            // 
            // grpComStatus
            // 
            this.grpComStatus.Name = "grpComStatus";
            this.grpComStatus.Text = "Communication state";
            this.grpComStatus.Visibility = C1.Win.C1InputPanel.Visibility.Hidden;
            // 
            // lblScaleInfo
            // 
            this.lblScaleInfo.Break = C1.Win.C1InputPanel.BreakType.Row;
            this.lblScaleInfo.Name = "lblScaleInfo";
            this.lblScaleInfo.Text = "Label";
            this.lblScaleInfo.Visibility = C1.Win.C1InputPanel.Visibility.Hidden;
            // 
            // pbarReadProgress
            // 
            this.pbarReadProgress.Name = "pbarReadProgress";
            this.pbarReadProgress.Visibility = C1.Win.C1InputPanel.Visibility.Hidden;
            this.pbarReadProgress.Width = 300;
            // 
            // butCancel
            // 
            this.butCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.butCancel.Location = new System.Drawing.Point(308, 236);
            this.butCancel.Name = "butCancel";
            this.butCancel.Size = new System.Drawing.Size(75, 25);
            this.butCancel.TabIndex = 12;
            this.butCancel.Text = "Cancel";
            this.butCancel.UseVisualStyleBackColor = true;
            this.butCancel.Click += new System.EventHandler(this.butCancel_Click);
            // 
            // butOK
            // 
            this.butOK.Location = new System.Drawing.Point(229, 236);
            this.butOK.Name = "butOK";
            this.butOK.Size = new System.Drawing.Size(75, 25);
            this.butOK.TabIndex = 11;
            this.butOK.Text = "OK";
            this.butOK.UseVisualStyleBackColor = true;
            this.butOK.Click += new System.EventHandler(this.butOK_Click);
            // 
            // WSD9FormScaleDialog
            // 
            this.AcceptButton = this.butOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundColor = System.Drawing.Color.FromArgb(246, 246, 246);
            this.CancelButton = this.butCancel;
            this.ClientSize = new System.Drawing.Size(387, 265);
            this.Controls.Add(this.sizerMisc);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Name = "WSD9FormScaleDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Form1";
            this.VisualStyleHolder = C1.Win.C1Ribbon.VisualStyle.Custom;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.WSD9FormScaleDialog_FormClosing);
            this.Load += new System.EventHandler(this.WSD9FormScaleDialog_Load);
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
        private C1.Win.C1InputPanel.InputLabel lblValue;
        private C1.Win.C1InputPanel.InputNumericBox inbValue;
        private C1.Win.C1InputPanel.InputLabel lblValueUnit;
        private C1.Win.C1InputPanel.InputLabel lblBuoyancyFactor;
        private C1.Win.C1InputPanel.InputNumericBox inbBuoyancyFactor;
        private C1.Win.C1InputPanel.InputGroupHeader grpCorrectedMass;
        private C1.Win.C1InputPanel.InputLabel lblValueCorrected;
        private C1.Win.C1InputPanel.InputNumericBox inbValueCorrected;
        private C1.Win.C1InputPanel.InputLabel lblValueCorrectedUnit;
        private C1.Win.C1Input.C1Button butCancel;
        private C1.Win.C1Input.C1Button butOK;
        private C1.Win.C1InputPanel.InputLabel lblSacleFactor;
        private C1.Win.C1InputPanel.InputNumericBox inbScaleFactor;
        private C1.Win.C1InputPanel.InputButton butReadScale;
        private C1.Win.C1InputPanel.InputGroupHeader grpComStatus;
        private C1.Win.C1InputPanel.InputLabel lblScaleInfo;
        private C1.Win.C1InputPanel.InputProgressBar pbarReadProgress;
    }
}
