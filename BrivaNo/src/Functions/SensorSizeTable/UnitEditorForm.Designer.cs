namespace BrivaNo.Functions.SensorSizeTable
{
    partial class UnitEditorForm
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
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.sizerMisc = new C1.Win.C1Sizer.C1Sizer();
            this.ipanGeneral = new C1.Win.C1InputPanel.C1InputPanel();
            this.lblUnit = new C1.Win.C1InputPanel.InputLabel();
            this.cmbUnits = new C1.Win.C1InputPanel.InputComboBox();
            this.lblDecimals = new C1.Win.C1InputPanel.InputLabel();
            this.inbDecimals = new C1.Win.C1InputPanel.InputNumericBox();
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
            this.sizerMisc.GridDefinition = "61.4583333333333:False:False;26.0416666666667:False:True;\t30.2521008403361:False:False" +
    ";31.5126050420168:False:True;31.5126050420168:False:True;";
            this.sizerMisc.Location = new System.Drawing.Point(0, 0);
            this.sizerMisc.Name = "sizerMisc";
            this.sizerMisc.Size = new System.Drawing.Size(238, 96);
            this.sizerMisc.TabIndex = 1;
            this.sizerMisc.Text = "c1Sizer1";
            // 
            // ipanGeneral
            // 
            this.ipanGeneral.AutoSizeElement = C1.Framework.AutoSizeElement.Both;
            this.ipanGeneral.CapturedElement = null;
            this.ipanGeneral.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.ipanGeneral.Items.AddRange(new C1.Win.C1InputPanel.InputComponent[] {
            this.lblUnit,
            this.cmbUnits,
            this.lblDecimals,
            this.inbDecimals});
            this.ipanGeneral.Location = new System.Drawing.Point(4, 4);
            this.ipanGeneral.Name = "ipanGeneral";
            this.ipanGeneral.Size = new System.Drawing.Size(230, 59);
            this.ipanGeneral.TabIndex = 15;
            this.ipanGeneral.VisualStyle = C1.Win.C1InputPanel.VisualStyle.Custom;
            // 
            // lblUnit
            // 
            this.lblUnit.Break = C1.Win.C1InputPanel.BreakType.NewLine;
            this.lblUnit.Name = "lblUnit";
            this.lblUnit.Text = "Units:";
            // 
            // cmbUnits
            // 
            this.cmbUnits.Break = C1.Win.C1InputPanel.BreakType.LineStretch;
            this.cmbUnits.Name = "cmbUnits";
            // 
            // lblDecimals
            // 
            this.lblDecimals.Break = C1.Win.C1InputPanel.BreakType.NewLine;
            this.lblDecimals.Name = "lblDecimals";
            this.lblDecimals.Text = "Decimals";
            // 
            // inbDecimals
            // 
            this.inbDecimals.Maximum = new decimal(new int[] {
            8,
            0,
            0,
            0});
            this.inbDecimals.Name = "inbDecimals";
            // 
            // butCancel
            // 
            this.butCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.butCancel.Location = new System.Drawing.Point(159, 67);
            this.butCancel.Name = "butCancel";
            this.butCancel.Size = new System.Drawing.Size(75, 25);
            this.butCancel.TabIndex = 14;
            this.butCancel.Text = "Cancel";
            this.butCancel.UseVisualStyleBackColor = true;
            // 
            // butOK
            // 
            this.butOK.Location = new System.Drawing.Point(80, 67);
            this.butOK.Name = "butOK";
            this.butOK.Size = new System.Drawing.Size(75, 25);
            this.butOK.TabIndex = 13;
            this.butOK.Text = "OK";
            this.butOK.UseVisualStyleBackColor = true;
            this.butOK.Click += new System.EventHandler(this.butOK_Click);
            // 
            // UnitEditorForm
            // 
            this.AcceptButton = this.butOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(246)))), ((int)(((byte)(246)))));
            this.CancelButton = this.butCancel;
            this.ClientSize = new System.Drawing.Size(238, 96);
            this.Controls.Add(this.sizerMisc);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UnitEditorForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Unit and Decimals Editor";
            this.VisualStyleHolder = C1.Win.C1Ribbon.VisualStyle.Custom;
            this.Load += new System.EventHandler(this.UnitEditorForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.sizerMisc)).EndInit();
            this.sizerMisc.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ipanGeneral)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.butCancel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.butOK)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private C1.Win.C1Sizer.C1Sizer sizerMisc;
        private C1.Win.C1Input.C1Button butCancel;
        private C1.Win.C1Input.C1Button butOK;
        private C1.Win.C1InputPanel.C1InputPanel ipanGeneral;
        private C1.Win.C1InputPanel.InputLabel lblUnit;
        private C1.Win.C1InputPanel.InputComboBox cmbUnits;
        private C1.Win.C1InputPanel.InputLabel lblDecimals;
        private C1.Win.C1InputPanel.InputNumericBox inbDecimals;
    }
}
