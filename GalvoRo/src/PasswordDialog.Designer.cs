namespace GalvoRo
{
	partial class PasswordDialog
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support.
		/// </summary>
		private void InitializeComponent()
		{
			this.c1Sizer1 = new C1.Win.C1Sizer.C1Sizer();
			this.formInputPanel = new C1.Win.C1InputPanel.C1InputPanel();
			this.picIcon = new C1.Win.C1InputPanel.InputImage();
			this.lblInfo = new C1.Win.C1InputPanel.InputLabel();
			this.inputLabel2 = new C1.Win.C1InputPanel.InputLabel();
			this.txtPW = new C1.Win.C1InputPanel.InputTextBox();
			this.chkClearPW = new C1.Win.C1InputPanel.InputCheckBox();
			this.butCancel = new C1.Win.C1Input.C1Button();
			this.butOK = new C1.Win.C1Input.C1Button();
			this.butPasswordVisible = new C1.Win.C1InputPanel.InputButton();
			((System.ComponentModel.ISupportInitialize)(this.c1Sizer1)).BeginInit();
			this.c1Sizer1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.formInputPanel)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.butCancel)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.butOK)).BeginInit();
			this.SuspendLayout();
			// 
			// c1Sizer1
			// 
			this.c1Sizer1.Controls.Add(this.formInputPanel);
			this.c1Sizer1.Controls.Add(this.butCancel);
			this.c1Sizer1.Controls.Add(this.butOK);
			this.c1Sizer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.c1Sizer1.GridDefinition = "77.0186335403727:False:False;15.527950310559:False:True;\t43.1506849315069:False:False;25.6849315068493:False:True;25.6849315068493:False:True;";
			this.c1Sizer1.Location = new System.Drawing.Point(0, 0);
			this.c1Sizer1.Name = "c1Sizer1";
			this.c1Sizer1.Size = new System.Drawing.Size(292, 161);
			this.c1Sizer1.TabIndex = 5;
			this.c1Sizer1.Text = "c1Sizer1";
			// 
			// formInputPanel
			// 
			this.formInputPanel.AutoSizeElement = C1.Framework.AutoSizeElement.Both;
			this.formInputPanel.CapturedElement = null;
			this.formInputPanel.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.formInputPanel.Items.Add(this.picIcon);
			this.formInputPanel.Items.Add(this.lblInfo);
			this.formInputPanel.Items.Add(this.inputLabel2);
			this.formInputPanel.Items.Add(this.txtPW);
			this.formInputPanel.Items.Add(this.butPasswordVisible);
			this.formInputPanel.Items.Add(this.chkClearPW);
			this.formInputPanel.Location = new System.Drawing.Point(4, 4);
			this.formInputPanel.Name = "formInputPanel";
			this.formInputPanel.Size = new System.Drawing.Size(284, 124);
			this.formInputPanel.TabIndex = 2;
			// 
			// picIcon
			// 
			this.picIcon.Break = C1.Win.C1InputPanel.BreakType.None;
			this.picIcon.Height = 68;
			this.picIcon.Image = global::GalvoRo.Properties.Resources.SecurityLock;
			this.picIcon.ImageScaling = C1.Win.C1InputPanel.InputImageScaling.Clip;
			this.picIcon.Name = "picIcon";
			this.picIcon.Width = 52;
			// 
			// lblInfo
			// 
			this.lblInfo.Break = C1.Win.C1InputPanel.BreakType.Row;
			this.lblInfo.Height = 68;
			this.lblInfo.Name = "lblInfo";
			this.lblInfo.Text = "Label";
			this.lblInfo.Width = 209;
			// 
			// inputLabel2
			// 
			this.inputLabel2.Name = "inputLabel2";
			this.inputLabel2.Text = "       ";
			this.inputLabel2.Width = 52;
			// 
			// txtPW
			// 
			this.txtPW.Break = C1.Win.C1InputPanel.BreakType.None;
			this.txtPW.Name = "txtPW";
			this.txtPW.Width = 155;
			// 
			// chkClearPW
			// 
			this.chkClearPW.Name = "chkClearPW";
			this.chkClearPW.Text = "Check Box";
			// 
			// butCancel
			// 
			this.butCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.butCancel.Location = new System.Drawing.Point(213, 132);
			this.butCancel.Name = "butCancel";
			this.butCancel.Size = new System.Drawing.Size(75, 25);
			this.butCancel.TabIndex = 1;
			this.butCancel.Text = "Cancel";
			this.butCancel.UseVisualStyleBackColor = true;
			this.butCancel.Click += new System.EventHandler(this.butCancel_Click);
			// 
			// butOK
			// 
			this.butOK.Location = new System.Drawing.Point(134, 132);
			this.butOK.Name = "butOK";
			this.butOK.Size = new System.Drawing.Size(75, 25);
			this.butOK.TabIndex = 0;
			this.butOK.Text = "OK";
			this.butOK.UseVisualStyleBackColor = true;
			this.butOK.Click += new System.EventHandler(this.butOK_Click);
			// 
			// butPasswordVisible
			// 
			this.butPasswordVisible.Image = global::GalvoRo.Properties.Resources.eye;
			this.butPasswordVisible.Name = "butPasswordVisible";
			this.butPasswordVisible.MouseDown += new System.Windows.Forms.MouseEventHandler(this.butPasswordVisible_MouseDown);
			this.butPasswordVisible.MouseUp += new System.Windows.Forms.MouseEventHandler(this.butPasswordVisible_MouseUp);
			this.butPasswordVisible.MouseLeave += new System.EventHandler(this.butPasswordVisible_MouseLeave);
			// 
			// PasswordDialog
			// 
			this.AcceptButton = this.butOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.butCancel;
			this.ClientSize = new System.Drawing.Size(292, 161);
			this.Controls.Add(this.c1Sizer1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PasswordDialog";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "PWDialog";
			this.VisualStyleHolder = C1.Win.C1Ribbon.VisualStyle.Custom;
			((System.ComponentModel.ISupportInitialize)(this.c1Sizer1)).EndInit();
			this.c1Sizer1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.formInputPanel)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.butCancel)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.butOK)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion

		private C1.Win.C1Sizer.C1Sizer c1Sizer1;
		private C1.Win.C1InputPanel.C1InputPanel formInputPanel;
		private C1.Win.C1InputPanel.InputImage picIcon;
		private C1.Win.C1InputPanel.InputLabel lblInfo;
		private C1.Win.C1InputPanel.InputLabel inputLabel2;
		private C1.Win.C1InputPanel.InputTextBox txtPW;
		private C1.Win.C1InputPanel.InputButton butPasswordVisible;
		private C1.Win.C1InputPanel.InputCheckBox chkClearPW;
		private C1.Win.C1Input.C1Button butCancel;
		private C1.Win.C1Input.C1Button butOK;
	}
}
