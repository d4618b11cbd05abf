namespace WSD9ConfigEditor
{
	partial class NewItem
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
			this.c1Sizer1 = new C1.Win.C1Sizer.C1Sizer();
			this.formPanel = new C1.Win.C1InputPanel.C1InputPanel();
			this.lblItemID = new C1.Win.C1InputPanel.InputLabel();
			this.itemIdGroupHeader = new C1.Win.C1InputPanel.InputGroupHeader();
			this.nudItemID = new C1.Win.C1InputPanel.InputNumericBox();
			this.txtItemName = new C1.Win.C1InputPanel.InputTextBox();
			this.basedOnGroupHeader = new C1.Win.C1InputPanel.InputGroupHeader();
			this.rbutClone = new C1.Win.C1InputPanel.InputRadioButton();
			this.cmbItems = new C1.Win.C1InputPanel.InputComboBox();
			this.rbutDataType = new C1.Win.C1InputPanel.InputRadioButton();
			this.cmbDataType = new C1.Win.C1InputPanel.InputComboBox();
			this.butCancel = new C1.Win.C1Input.C1Button();
			this.butOK = new C1.Win.C1Input.C1Button();
			((System.ComponentModel.ISupportInitialize)(this.c1Sizer1)).BeginInit();
			this.c1Sizer1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.formPanel)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.butCancel)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.butOK)).BeginInit();
			this.SuspendLayout();
			// 
			// c1Sizer1
			// 
			this.c1Sizer1.Controls.Add(this.formPanel);
			this.c1Sizer1.Controls.Add(this.butCancel);
			this.c1Sizer1.Controls.Add(this.butOK);
			this.c1Sizer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.c1Sizer1.GridDefinition = "87.2413793103448:False:False;8.62068965517241:False:True;\t43.1506849315069:False:False;25.6849315068493:False:True;25.6849315068493:False:True;";
			this.c1Sizer1.Location = new System.Drawing.Point(0, 0);
			this.c1Sizer1.Name = "c1Sizer1";
			this.c1Sizer1.Size = new System.Drawing.Size(292, 290);
			this.c1Sizer1.TabIndex = 8;
			this.c1Sizer1.Text = "c1Sizer1";
			// 
			// formPanel
			// 
			this.formPanel.AutoSizeElement = C1.Framework.AutoSizeElement.Both;
			this.formPanel.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.formPanel.Items.Add(this.lblItemID);
			this.formPanel.Items.Add(this.itemIdGroupHeader);
			this.formPanel.Items.Add(this.nudItemID);
			this.formPanel.Items.Add(this.txtItemName);
			this.formPanel.Items.Add(this.basedOnGroupHeader);
			this.formPanel.Items.Add(this.rbutClone);
			this.formPanel.Items.Add(this.cmbItems);
			this.formPanel.Items.Add(this.rbutDataType);
			this.formPanel.Items.Add(this.cmbDataType);
			this.formPanel.Location = new System.Drawing.Point(4, 4);
			this.formPanel.Name = "formPanel";
			this.formPanel.Size = new System.Drawing.Size(284, 253);
			this.formPanel.TabIndex = 2;
			this.formPanel.VisualStyle = C1.Win.C1InputPanel.VisualStyle.Custom;
			// 
			// lblItemID
			// 
			this.lblItemID.Height = 70;
			this.lblItemID.Name = "lblItemID";
			this.lblItemID.Text = "Label";
			this.lblItemID.Width = 261;
			// 
			// itemIdGroupHeader
			// 
			this.itemIdGroupHeader.Collapsible = true;
			this.itemIdGroupHeader.Name = "itemIdGroupHeader";
			this.itemIdGroupHeader.Text = "ID and Name of new Item";
			// 
			// nudItemID
			// 
			this.nudItemID.Break = C1.Win.C1InputPanel.BreakType.None;
			this.nudItemID.Maximum = new decimal(new int[] {
			1000000000,
			0,
			0,
			0});
			this.nudItemID.Name = "nudItemID";
			this.nudItemID.Width = 60;
			// 
			// txtItemName
			// 
			this.txtItemName.Name = "txtItemName";
			this.txtItemName.Width = 199;
			this.txtItemName.TextChanged += new System.EventHandler(this.txtItemName_TextChanged);
			// 
			// basedOnGroupHeader
			// 
			this.basedOnGroupHeader.Collapsible = true;
			this.basedOnGroupHeader.Name = "basedOnGroupHeader";
			this.basedOnGroupHeader.Text = "New Item is based on";
			// 
			// rbutClone
			// 
			this.rbutClone.Name = "rbutClone";
			this.rbutClone.Text = "Clone this item";
			this.rbutClone.CheckedChanged += new System.EventHandler(this.rbutClone_CheckedChanged);
			// 
			// cmbItems
			// 
			this.cmbItems.Name = "cmbItems";
			this.cmbItems.Width = 262;
			// 
			// rbutDataType
			// 
			this.rbutDataType.Name = "rbutDataType";
			this.rbutDataType.Text = "Radio Button";
			this.rbutDataType.CheckedChanged += new System.EventHandler(this.rbutDataType_CheckedChanged);
			// 
			// cmbDataType
			// 
			this.cmbDataType.Name = "cmbDataType";
			this.cmbDataType.Width = 262;
			// 
			// butCancel
			// 
			this.butCancel.Location = new System.Drawing.Point(213, 261);
			this.butCancel.Name = "butCancel";
			this.butCancel.Size = new System.Drawing.Size(75, 25);
			this.butCancel.TabIndex = 1;
			this.butCancel.Text = "Cancel";
			this.butCancel.UseVisualStyleBackColor = true;
			this.butCancel.Click += new System.EventHandler(this.butCancel_Click);
			// 
			// butOK
			// 
			this.butOK.Location = new System.Drawing.Point(134, 261);
			this.butOK.Name = "butOK";
			this.butOK.Size = new System.Drawing.Size(75, 25);
			this.butOK.TabIndex = 0;
			this.butOK.Text = "Add item";
			this.butOK.UseVisualStyleBackColor = true;
			this.butOK.Click += new System.EventHandler(this.butOK_Click);
			// 
			// NewItem
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(292, 290);
			this.Controls.Add(this.c1Sizer1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "NewItem";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Add new item";
			this.Load += new System.EventHandler(this.NewItem_Load);
			((System.ComponentModel.ISupportInitialize)(this.c1Sizer1)).EndInit();
			this.c1Sizer1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.formPanel)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.butCancel)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.butOK)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		private C1.Win.C1Sizer.C1Sizer c1Sizer1;
		private C1.Win.C1InputPanel.C1InputPanel formPanel;
		private C1.Win.C1InputPanel.InputLabel lblItemID;
		private C1.Win.C1InputPanel.InputGroupHeader itemIdGroupHeader;
		private C1.Win.C1InputPanel.InputNumericBox nudItemID;
		private C1.Win.C1InputPanel.InputTextBox txtItemName;
		private C1.Win.C1Input.C1Button butCancel;
		private C1.Win.C1Input.C1Button butOK;
		private C1.Win.C1InputPanel.InputGroupHeader basedOnGroupHeader;
		private C1.Win.C1InputPanel.InputRadioButton rbutClone;
		private C1.Win.C1InputPanel.InputComboBox cmbItems;
		private C1.Win.C1InputPanel.InputRadioButton rbutDataType;
		private C1.Win.C1InputPanel.InputComboBox cmbDataType;
	}
}
