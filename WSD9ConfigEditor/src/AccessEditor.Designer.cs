namespace WSD9ConfigEditor
{
	partial class AccessEditor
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AccessEditor));
			this.formSizer = new C1.Win.C1Sizer.C1Sizer();
			this.butOK = new C1.Win.C1Input.C1Button();
			this.butCancel = new C1.Win.C1Input.C1Button();
			this.pwReadPanel = new C1.Win.C1InputPanel.C1InputPanel();
			this.ighReadPasswords = new C1.Win.C1InputPanel.InputGroupHeader();
			this.rbutReadAlways = new C1.Win.C1InputPanel.InputRadioButton();
			this.rbutReadPW1 = new C1.Win.C1InputPanel.InputRadioButton();
			this.rbutReadPW2 = new C1.Win.C1InputPanel.InputRadioButton();
			this.rbutReadPW3 = new C1.Win.C1InputPanel.InputRadioButton();
			this.rbutReadPW4 = new C1.Win.C1InputPanel.InputRadioButton();
			this.pwWritePanel = new C1.Win.C1InputPanel.C1InputPanel();
			this.ighWritePasswords = new C1.Win.C1InputPanel.InputGroupHeader();
			this.rbutWriteAlways = new C1.Win.C1InputPanel.InputRadioButton();
			this.rbutWritePW1 = new C1.Win.C1InputPanel.InputRadioButton();
			this.rbutWritePW2 = new C1.Win.C1InputPanel.InputRadioButton();
			this.rbutWritePW3 = new C1.Win.C1InputPanel.InputRadioButton();
			this.rbutWritePW4 = new C1.Win.C1InputPanel.InputRadioButton();
			this.panOptions = new C1.Win.C1InputPanel.C1InputPanel();
			this.ighOptions = new C1.Win.C1InputPanel.InputGroupHeader();
			this.chkUpdate = new C1.Win.C1InputPanel.InputCheckBox();
			this.chkShowMask = new C1.Win.C1InputPanel.InputCheckBox();
			((System.ComponentModel.ISupportInitialize)(this.formSizer)).BeginInit();
			this.formSizer.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.butOK)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.butCancel)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pwReadPanel)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pwWritePanel)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.panOptions)).BeginInit();
			this.SuspendLayout();
			// 
			// formSizer
			// 
			this.formSizer.Controls.Add(this.panOptions);
			this.formSizer.Controls.Add(this.butOK);
			this.formSizer.Controls.Add(this.butCancel);
			this.formSizer.Controls.Add(this.pwWritePanel);
			this.formSizer.Controls.Add(this.pwReadPanel);
			this.formSizer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.formSizer.GridDefinition = resources.GetString("formSizer.GridDefinition");
			this.formSizer.Location = new System.Drawing.Point(0, 0);
			this.formSizer.Name = "formSizer";
			this.formSizer.Size = new System.Drawing.Size(542, 278);
			this.formSizer.TabIndex = 10;
			this.formSizer.Text = "c1Sizer1";
			// 
			// butOK
			// 
			this.butOK.Location = new System.Drawing.Point(384, 249);
			this.butOK.Name = "butOK";
			this.butOK.Size = new System.Drawing.Size(75, 25);
			this.butOK.TabIndex = 0;
			this.butOK.Text = "OK";
			this.butOK.UseVisualStyleBackColor = true;
			this.butOK.Click += new System.EventHandler(this.butOK_Click);
			// 
			// butCancel
			// 
			this.butCancel.Location = new System.Drawing.Point(463, 249);
			this.butCancel.Name = "butCancel";
			this.butCancel.Size = new System.Drawing.Size(75, 25);
			this.butCancel.TabIndex = 1;
			this.butCancel.Text = "Cancel";
			this.butCancel.UseVisualStyleBackColor = true;
			this.butCancel.Click += new System.EventHandler(this.butCancel_Click);
			// 
			// pwReadPanel
			// 
			this.pwReadPanel.AutoSizeElement = C1.Framework.AutoSizeElement.Both;
			this.pwReadPanel.CapturedElement = null;
			this.pwReadPanel.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.pwReadPanel.Items.Add(this.ighReadPasswords);
			this.pwReadPanel.Items.Add(this.rbutReadAlways);
			this.pwReadPanel.Items.Add(this.rbutReadPW1);
			this.pwReadPanel.Items.Add(this.rbutReadPW2);
			this.pwReadPanel.Items.Add(this.rbutReadPW3);
			this.pwReadPanel.Items.Add(this.rbutReadPW4);
			this.pwReadPanel.Location = new System.Drawing.Point(4, 4);
			this.pwReadPanel.Name = "pwReadPanel";
			this.pwReadPanel.Size = new System.Drawing.Size(260, 152);
			this.pwReadPanel.TabIndex = 2;
			// 
			// ighReadPasswords
			// 
			this.ighReadPasswords.Collapsible = true;
			this.ighReadPasswords.Name = "ighReadPasswords";
			this.ighReadPasswords.Text = "Megjelenítés engedélyezése (Olvasás)";
			// 
			// rbutReadAlways
			// 
			this.rbutReadAlways.GroupName = "ReadGroup";
			this.rbutReadAlways.Name = "rbutReadAlways";
			this.rbutReadAlways.Text = "Always";
			// 
			// rbutReadPW1
			// 
			this.rbutReadPW1.GroupName = "ReadGroup";
			this.rbutReadPW1.Name = "rbutReadPW1";
			this.rbutReadPW1.Text = "If paswword1 set";
			// 
			// rbutReadPW2
			// 
			this.rbutReadPW2.GroupName = "ReadGroup";
			this.rbutReadPW2.Name = "rbutReadPW2";
			this.rbutReadPW2.Text = "If paswword2 set";
			// 
			// rbutReadPW3
			// 
			this.rbutReadPW3.GroupName = "ReadGroup";
			this.rbutReadPW3.Name = "rbutReadPW3";
			this.rbutReadPW3.Text = "If paswword3 set";
			// 
			// rbutReadPW4
			// 
			this.rbutReadPW4.GroupName = "ReadGroup";
			this.rbutReadPW4.Name = "rbutReadPW4";
			this.rbutReadPW4.Text = "If paswword4 set";
			// 
			// pwWritePanel
			// 
			this.pwWritePanel.AutoSizeElement = C1.Framework.AutoSizeElement.Both;
			this.pwWritePanel.CapturedElement = null;
			this.pwWritePanel.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.pwWritePanel.Items.Add(this.ighWritePasswords);
			this.pwWritePanel.Items.Add(this.rbutWriteAlways);
			this.pwWritePanel.Items.Add(this.rbutWritePW1);
			this.pwWritePanel.Items.Add(this.rbutWritePW2);
			this.pwWritePanel.Items.Add(this.rbutWritePW3);
			this.pwWritePanel.Items.Add(this.rbutWritePW4);
			this.pwWritePanel.Location = new System.Drawing.Point(268, 4);
			this.pwWritePanel.Name = "pwWritePanel";
			this.pwWritePanel.Size = new System.Drawing.Size(270, 152);
			this.pwWritePanel.TabIndex = 3;
			// 
			// ighWritePasswords
			// 
			this.ighWritePasswords.Collapsible = true;
			this.ighWritePasswords.Name = "ighWritePasswords";
			this.ighWritePasswords.Text = "Módisítás  engedélyezése (Írás)";
			// 
			// rbutWriteAlways
			// 
			this.rbutWriteAlways.GroupName = "ReadGroup";
			this.rbutWriteAlways.Name = "rbutWriteAlways";
			this.rbutWriteAlways.Text = "Always";
			// 
			// rbutWritePW1
			// 
			this.rbutWritePW1.GroupName = "ReadGroup";
			this.rbutWritePW1.Name = "rbutWritePW1";
			this.rbutWritePW1.Text = "If paswword1 set";
			// 
			// rbutWritePW2
			// 
			this.rbutWritePW2.GroupName = "ReadGroup";
			this.rbutWritePW2.Name = "rbutWritePW2";
			this.rbutWritePW2.Text = "If paswword2 set";
			// 
			// rbutWritePW3
			// 
			this.rbutWritePW3.GroupName = "ReadGroup";
			this.rbutWritePW3.Name = "rbutWritePW3";
			this.rbutWritePW3.Text = "If paswword3 set";
			// 
			// rbutWritePW4
			// 
			this.rbutWritePW4.GroupName = "ReadGroup";
			this.rbutWritePW4.Name = "rbutWritePW4";
			this.rbutWritePW4.Text = "If paswword4 set";
			// 
			// panOptions
			// 
			this.panOptions.AutoSizeElement = C1.Framework.AutoSizeElement.Both;
			this.panOptions.CapturedElement = null;
			this.panOptions.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.panOptions.Items.Add(this.ighOptions);
			this.panOptions.Items.Add(this.chkUpdate);
			this.panOptions.Items.Add(this.chkShowMask);
			this.panOptions.Location = new System.Drawing.Point(4, 160);
			this.panOptions.Name = "panOptions";
			this.panOptions.Size = new System.Drawing.Size(534, 85);
			this.panOptions.TabIndex = 4;
			// 
			// ighOptions
			// 
			this.ighOptions.Collapsible = true;
			this.ighOptions.Name = "ighOptions";
			this.ighOptions.Text = "Group";
			// 
			// chkUpdate
			// 
			this.chkUpdate.Name = "chkUpdate";
			this.chkUpdate.Text = "Update password level item if user sets/clears any password";
			// 
			// chkShowMask
			// 
			this.chkShowMask.Name = "chkShowMask";
			this.chkShowMask.Text = "Show password mask character when entering passwords (*)";
			// 
			// AccessEditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(246)))), ((int)(((byte)(246)))));
			this.ClientSize = new System.Drawing.Size(542, 278);
			this.Controls.Add(this.formSizer);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AccessEditor";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Item Access Editor";
			this.VisualStyleHolder = C1.Win.C1Ribbon.VisualStyle.Custom;
			this.Load += new System.EventHandler(this.AccessEditor_Load);
			((System.ComponentModel.ISupportInitialize)(this.formSizer)).EndInit();
			this.formSizer.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.butOK)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.butCancel)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pwReadPanel)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pwWritePanel)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.panOptions)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		private C1.Win.C1Sizer.C1Sizer formSizer;
		private C1.Win.C1InputPanel.C1InputPanel panOptions;
		private C1.Win.C1InputPanel.InputGroupHeader ighOptions;
		private C1.Win.C1InputPanel.InputCheckBox chkUpdate;
		private C1.Win.C1InputPanel.InputCheckBox chkShowMask;
		private C1.Win.C1Input.C1Button butOK;
		private C1.Win.C1Input.C1Button butCancel;
		private C1.Win.C1InputPanel.C1InputPanel pwWritePanel;
		private C1.Win.C1InputPanel.InputGroupHeader ighWritePasswords;
		private C1.Win.C1InputPanel.InputRadioButton rbutWriteAlways;
		private C1.Win.C1InputPanel.InputRadioButton rbutWritePW1;
		private C1.Win.C1InputPanel.InputRadioButton rbutWritePW2;
		private C1.Win.C1InputPanel.InputRadioButton rbutWritePW3;
		private C1.Win.C1InputPanel.InputRadioButton rbutWritePW4;
		private C1.Win.C1InputPanel.C1InputPanel pwReadPanel;
		private C1.Win.C1InputPanel.InputGroupHeader ighReadPasswords;
		private C1.Win.C1InputPanel.InputRadioButton rbutReadAlways;
		private C1.Win.C1InputPanel.InputRadioButton rbutReadPW1;
		private C1.Win.C1InputPanel.InputRadioButton rbutReadPW2;
		private C1.Win.C1InputPanel.InputRadioButton rbutReadPW3;
		private C1.Win.C1InputPanel.InputRadioButton rbutReadPW4;
	}
}
