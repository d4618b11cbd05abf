namespace BrivaNo
{
	partial class WSD9FormGroupEditor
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
			this.imgInfo = new C1.Win.C1InputPanel.InputImage();
			this.lblInfo = new C1.Win.C1InputPanel.InputLabel();
			this.lblGroupName = new C1.Win.C1InputPanel.InputLabel();
			this.cmbGroupName = new C1.Win.C1InputPanel.InputComboBox();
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
			this.sizerMisc.GridDefinition = "36.1111111111111:False:False;35.4166666666667:False:False;17.3611111111111:False:True;\t55.1351351351351:False:False;20.2702702702703:False:True;20.2702702702703:False:True;";
			this.sizerMisc.Location = new System.Drawing.Point(0, 0);
			this.sizerMisc.Name = "sizerMisc";
			this.sizerMisc.Size = new System.Drawing.Size(370, 144);
			this.sizerMisc.TabIndex = 0;
			this.sizerMisc.Text = "c1Sizer1";
			// 
			// ipanGeneral
			// 
			this.ipanGeneral.AutoSizeElement = C1.Framework.AutoSizeElement.Both;
			this.ipanGeneral.CapturedElement = null;
			this.ipanGeneral.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.ipanGeneral.Items.Add(this.imgInfo);
			this.ipanGeneral.Items.Add(this.lblInfo);
			this.ipanGeneral.Items.Add(this.lblGroupName);
			this.ipanGeneral.Items.Add(this.cmbGroupName);
			this.ipanGeneral.Location = new System.Drawing.Point(4, 4);
			this.ipanGeneral.Name = "ipanGeneral";
			this.ipanGeneral.Size = new System.Drawing.Size(362, 107);
			this.ipanGeneral.TabIndex = 15;
			this.ipanGeneral.VisualStyle = C1.Win.C1InputPanel.VisualStyle.Custom;
			// 
			// imgInfo
			// 
			this.imgInfo.Break = C1.Win.C1InputPanel.BreakType.None;
			this.imgInfo.Image = global::BrivaNo.Properties.Resources.Info_48x48;
			this.imgInfo.Name = "imgInfo";
			// 
			// lblInfo
			// 
			this.lblInfo.AutoEllipsis = false;
			this.lblInfo.Break = C1.Win.C1InputPanel.BreakType.Row;
			this.lblInfo.Height = 48;
			this.lblInfo.Name = "lblInfo";
			this.lblInfo.Text = "Label";
			this.lblInfo.Width = 286;
			// 
			// lblGroupName
			// 
			this.lblGroupName.Break = C1.Win.C1InputPanel.BreakType.Row;
			this.lblGroupName.Name = "lblGroupName";
			this.lblGroupName.Text = "Group Name:";
			// 
			// cmbGroupName
			// 
			this.cmbGroupName.Name = "cmbGroupName";
			this.cmbGroupName.Width = 340;
			// 
			// butCancel
			// 
			this.butCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.butCancel.Location = new System.Drawing.Point(291, 115);
			this.butCancel.Name = "butCancel";
			this.butCancel.Size = new System.Drawing.Size(75, 25);
			this.butCancel.TabIndex = 14;
			this.butCancel.Text = "Cancel";
			this.butCancel.UseVisualStyleBackColor = true;
			// 
			// butOK
			// 
			this.butOK.Location = new System.Drawing.Point(212, 115);
			this.butOK.Name = "butOK";
			this.butOK.Size = new System.Drawing.Size(75, 25);
			this.butOK.TabIndex = 13;
			this.butOK.Text = "OK";
			this.butOK.UseVisualStyleBackColor = true;
			this.butOK.Click += new System.EventHandler(this.butOK_Click);
			// 
			// WSD9FormGroupEditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(246)))), ((int)(((byte)(246)))));
			this.ClientSize = new System.Drawing.Size(370, 144);
			this.Controls.Add(this.sizerMisc);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.Name = "WSD9FormGroupEditor";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "WSD9FormGroupEditor";
			this.VisualStyleHolder = C1.Win.C1Ribbon.VisualStyle.Custom;
			this.Load += new System.EventHandler(this.WSD9FormGroupEditor_Load);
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
		private C1.Win.C1InputPanel.InputImage imgInfo;
		private C1.Win.C1InputPanel.InputLabel lblInfo;
		private C1.Win.C1InputPanel.InputLabel lblGroupName;
		private C1.Win.C1InputPanel.InputComboBox cmbGroupName;
	}
}
