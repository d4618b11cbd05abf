namespace BrivaNo
{
    partial class WSD9StartDlogDialog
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
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.sizerDialog = new C1.Win.C1Sizer.C1Sizer();
            this.panDialog = new C1.Win.C1InputPanel.C1InputPanel();
            this.igphOptions = new C1.Win.C1InputPanel.InputGroupHeader();
            this.lblTakeEvery = new C1.Win.C1InputPanel.InputLabel();
            this.inbSampleCount = new C1.Win.C1InputPanel.InputNumericBox();
            this.lblSample = new C1.Win.C1InputPanel.InputLabel();
            this.lblTime = new C1.Win.C1InputPanel.InputLabel();
            this.txtTime = new C1.Win.C1InputPanel.InputTextBox();
            this.lblTimeUnit = new C1.Win.C1InputPanel.InputLabel();
            this.butCancel = new C1.Win.C1Input.C1Button();
            this.butStart = new C1.Win.C1Input.C1Button();
            ((System.ComponentModel.ISupportInitialize)(this.sizerDialog)).BeginInit();
            this.sizerDialog.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panDialog)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.butCancel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.butStart)).BeginInit();
            this.SuspendLayout();
            // 
            // sizerDialog
            // 
            this.sizerDialog.Controls.Add(this.panDialog);
            this.sizerDialog.Controls.Add(this.butCancel);
            this.sizerDialog.Controls.Add(this.butStart);
            this.sizerDialog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sizerDialog.GridDefinition = "69.4214876033058:False:False;20.6611570247934:False:True;\t41.5492957746479:False:False;26.4084507042254:False:True;26.4084507042254:False:True;";
            this.sizerDialog.Location = new System.Drawing.Point(0, 0);
            this.sizerDialog.Name = "sizerDialog";
            this.sizerDialog.Size = new System.Drawing.Size(284, 121);
            this.sizerDialog.TabIndex = 0;
            this.sizerDialog.Text = "c1Sizer1";
            // 
            // panDialog
            // 
            this.panDialog.AutoSizeElement = C1.Framework.AutoSizeElement.Both;
            this.panDialog.CapturedElement = null;
            this.panDialog.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.panDialog.Items.Add(this.igphOptions);
            this.panDialog.Items.Add(this.lblTakeEvery);
            this.panDialog.Items.Add(this.inbSampleCount);
            this.panDialog.Items.Add(this.lblSample);
            this.panDialog.Items.Add(this.lblTime);
            this.panDialog.Items.Add(this.txtTime);
            this.panDialog.Items.Add(this.lblTimeUnit);
            this.panDialog.Location = new System.Drawing.Point(4, 4);
            this.panDialog.Name = "panDialog";
            this.panDialog.Size = new System.Drawing.Size(276, 84);
            this.panDialog.TabIndex = 14;
            this.panDialog.VisualStyle = C1.Win.C1InputPanel.VisualStyle.Custom;
            // 
            // igphOptions
            // 
            this.igphOptions.Name = "igphOptions";
            this.igphOptions.Text = "Start Options";
            // 
            // lblTakeEvery
            // 
            this.lblTakeEvery.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.lblTakeEvery.Name = "lblTakeEvery";
            this.lblTakeEvery.Text = "Take every:";
            this.lblTakeEvery.Width = 100;
            // 
            // inbSampleCount
            // 
            this.inbSampleCount.Break = C1.Win.C1InputPanel.BreakType.None;
            this.inbSampleCount.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.inbSampleCount.Name = "inbSampleCount";
            this.inbSampleCount.Value = new decimal(new int[] { 2, 0, 0, 0 });
            this.inbSampleCount.Width = 50;
            this.inbSampleCount.ValueChanged += new System.EventHandler(this.inbSampleCount_ValueChanged);
            // 
            // lblSample
            // 
            this.lblSample.Break = C1.Win.C1InputPanel.BreakType.Row;
            this.lblSample.Name = "lblSample";
            this.lblSample.Text = "sample";
            // 
            // lblTime
            // 
            this.lblTime.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.lblTime.Name = "lblTime";
            this.lblTime.Text = "Necessary time:";
            this.lblTime.Width = 100;
            // 
            // txtTime
            // 
            this.txtTime.Break = C1.Win.C1InputPanel.BreakType.None;
            this.txtTime.Name = "txtTime";
            // 
            // lblTimeUnit
            // 
            this.lblTimeUnit.Break = C1.Win.C1InputPanel.BreakType.Row;
            this.lblTimeUnit.Name = "lblTimeUnit";
            this.lblTimeUnit.Text = "s";
            // 
            // butCancel
            // 
            this.butCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.butCancel.Location = new System.Drawing.Point(205, 92);
            this.butCancel.Name = "butCancel";
            this.butCancel.Size = new System.Drawing.Size(75, 25);
            this.butCancel.TabIndex = 13;
            this.butCancel.Text = "Cancel";
            this.butCancel.UseVisualStyleBackColor = true;
            // 
            // butStart
            // 
            this.butStart.Location = new System.Drawing.Point(126, 92);
            this.butStart.Name = "butStart";
            this.butStart.Size = new System.Drawing.Size(75, 25);
            this.butStart.TabIndex = 12;
            this.butStart.Text = "Start";
            this.butStart.UseVisualStyleBackColor = true;
            this.butStart.Click += new System.EventHandler(this.butStart_Click);
            // 
            // WSD9StartDlogDialog
            // 
            this.AcceptButton = this.butStart;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(246)))), ((int)(((byte)(246)))));
            this.CancelButton = this.butCancel;
            this.ClientSize = new System.Drawing.Size(284, 121);
            this.Controls.Add(this.sizerDialog);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "WSD9StartDlogDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "WSD9StartDlogDialog";
            this.VisualStyleHolder = C1.Win.C1Ribbon.VisualStyle.Custom;
            this.Load += new System.EventHandler(this.WSD9StartDlogDialog_Load);
            ((System.ComponentModel.ISupportInitialize)(this.sizerDialog)).EndInit();
            this.sizerDialog.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panDialog)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.butCancel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.butStart)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private C1.Win.C1Sizer.C1Sizer sizerDialog;
        private C1.Win.C1InputPanel.C1InputPanel panDialog;
        private C1.Win.C1InputPanel.InputGroupHeader igphOptions;
        private C1.Win.C1InputPanel.InputLabel lblTakeEvery;
        private C1.Win.C1InputPanel.InputNumericBox inbSampleCount;
        private C1.Win.C1InputPanel.InputLabel lblSample;
        private C1.Win.C1InputPanel.InputLabel lblTime;
        private C1.Win.C1InputPanel.InputTextBox txtTime;
        private C1.Win.C1InputPanel.InputLabel lblTimeUnit;
        private C1.Win.C1Input.C1Button butCancel;
        private C1.Win.C1Input.C1Button butStart;
    }
}
