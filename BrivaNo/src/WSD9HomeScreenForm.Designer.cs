namespace BrivaNo
{
    partial class WSD9HomeScreenForm
    {
        private System.ComponentModel.IContainer components;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WSD9HomeScreenForm));
            this.formStatusBar = new C1.Win.C1Ribbon.C1StatusBar();
            this.formSizer = new C1.Win.C1Sizer.C1Sizer();
            this.MembersFlexGrid = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.formInputPanel = new C1.Win.C1InputPanel.C1InputPanel();
            this.RegisterAddressLabel = new C1.Win.C1InputPanel.InputLabel();
            this.RegisterAddressNumBox = new C1.Win.C1InputPanel.InputNumericBox();
            this.RegisterCountLabel = new C1.Win.C1InputPanel.InputLabel();
            this.RegisterCountNumBox = new C1.Win.C1InputPanel.InputNumericBox();
            this.InfoImage = new C1.Win.C1InputPanel.InputImage();
            this.RefreshButton = new C1.Win.C1InputPanel.InputButton();
            this.InfoLabel = new C1.Win.C1InputPanel.InputLabel();
            ((System.ComponentModel.ISupportInitialize)(this.formStatusBar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.formSizer)).BeginInit();
            this.formSizer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.MembersFlexGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.formInputPanel)).BeginInit();
            this.SuspendLayout();
            // 
            // formStatusBar
            // 
            this.formStatusBar.AutoSizeElement = C1.Framework.AutoSizeElement.Width;
            this.formStatusBar.Location = new System.Drawing.Point(0, 345);
            this.formStatusBar.Name = "formStatusBar";
            this.formStatusBar.Size = new System.Drawing.Size(392, 22);
            // 
            // formSizer
            // 
            this.formSizer.Controls.Add(this.MembersFlexGrid);
            this.formSizer.Controls.Add(this.formInputPanel);
            this.formSizer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.formSizer.GridDefinition = "27.2463768115942:False:True;69.2753623188406:False:False;\t97.9591836734694:False:False;";
            this.formSizer.Location = new System.Drawing.Point(0, 0);
            this.formSizer.Name = "formSizer";
            this.formSizer.Size = new System.Drawing.Size(392, 345);
            this.formSizer.TabIndex = 2;
            this.formSizer.Text = "c1Sizer1";
            // 
            // MembersFlexGrid
            // 
            this.MembersFlexGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.MembersFlexGrid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.MembersFlexGrid.ColumnInfo = "10,1,0,0,0,95,Columns:";
            this.MembersFlexGrid.Location = new System.Drawing.Point(4, 102);
            this.MembersFlexGrid.Name = "MembersFlexGrid";
            this.MembersFlexGrid.Rows.DefaultSize = 19;
            this.MembersFlexGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
            this.MembersFlexGrid.Size = new System.Drawing.Size(384, 239);
            this.MembersFlexGrid.StyleInfo = resources.GetString("MembersFlexGrid.StyleInfo");
            this.MembersFlexGrid.TabIndex = 1;
            this.MembersFlexGrid.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.MembersFlexGrid_AfterEdit);
            this.MembersFlexGrid.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.MembersFlexGrid_MouseDoubleClick);
            // 
            // formInputPanel
            // 
            this.formInputPanel.AutoSizeElement = C1.Framework.AutoSizeElement.Both;
            this.formInputPanel.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.formInputPanel.Items.Add(this.InfoImage);
            this.formInputPanel.Items.Add(this.InfoLabel);
            this.formInputPanel.Items.Add(this.RegisterAddressLabel);
            this.formInputPanel.Items.Add(this.RegisterAddressNumBox);
            this.formInputPanel.Items.Add(this.RegisterCountLabel);
            this.formInputPanel.Items.Add(this.RegisterCountNumBox);
            this.formInputPanel.Items.Add(this.RefreshButton);
            this.formInputPanel.Location = new System.Drawing.Point(4, 4);
            this.formInputPanel.Name = "formInputPanel";
            this.formInputPanel.Padding = new System.Windows.Forms.Padding(3);
            this.formInputPanel.Size = new System.Drawing.Size(384, 94);
            this.formInputPanel.TabIndex = 0;
            // 
            // RegisterAddressLabel
            // 
            this.RegisterAddressLabel.Name = "RegisterAddressLabel";
            this.RegisterAddressLabel.Text = "Register address:";
            // 
            // RegisterAddressNumBox
            // 
            this.RegisterAddressNumBox.Break = C1.Win.C1InputPanel.BreakType.None;
            this.RegisterAddressNumBox.Increment = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.RegisterAddressNumBox.Maximum = new decimal(new int[] {
            4740,
            0,
            0,
            0});
            this.RegisterAddressNumBox.Minimum = new decimal(new int[] {
            4710,
            0,
            0,
            0});
            this.RegisterAddressNumBox.Name = "RegisterAddressNumBox";
            this.RegisterAddressNumBox.TabStop = false;
            this.RegisterAddressNumBox.Width = 60;
            this.RegisterAddressNumBox.ValueChanged += new System.EventHandler(this.RegisterAddressNumBox_ValueChanged);
            // 
            // RegisterCountLabel
            // 
            this.RegisterCountLabel.Name = "RegisterCountLabel";
            this.RegisterCountLabel.Text = "Register count:";
            // 
            // RegisterCountNumBox
            // 
            this.RegisterCountNumBox.Break = C1.Win.C1InputPanel.BreakType.None;
            this.RegisterCountNumBox.Increment = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.RegisterCountNumBox.Maximum = new decimal(new int[] {
            16,
            0,
            0,
            0});
            this.RegisterCountNumBox.Minimum = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.RegisterCountNumBox.Name = "RegisterCountNumBox";
            this.RegisterCountNumBox.TabStop = false;
            this.RegisterCountNumBox.Width = 60;
            this.RegisterCountNumBox.ValueChanged += new System.EventHandler(this.RegisterCountNumBox_ValueChanged);
            // 
            // InfoImage
            // 
            this.InfoImage.Break = C1.Win.C1InputPanel.BreakType.None;
            this.InfoImage.Image = global::BrivaNo.Properties.Resources.bigInfo;
            this.InfoImage.Name = "InfoImage";
            // 
            // RefreshButton
            // 
            this.RefreshButton.Break = C1.Win.C1InputPanel.BreakType.None;
            this.RefreshButton.Image = global::BrivaNo.Properties.Resources.refresh;
            this.RefreshButton.Name = "RefreshButton";
            this.RefreshButton.TabStop = false;
            this.RefreshButton.Click += new System.EventHandler(this.RefreshButton_Click);
            // 
            // InfoLabel
            // 
            this.InfoLabel.Break = C1.Win.C1InputPanel.BreakType.Row;
            this.InfoLabel.Height = 48;
            this.InfoLabel.Name = "InfoLabel";
            this.InfoLabel.Width = 308;
            // 
            // WSD9HomeScreenForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(246)))), ((int)(((byte)(246)))));
            this.ClientSize = new System.Drawing.Size(392, 367);
            this.Controls.Add(this.formSizer);
            this.Controls.Add(this.formStatusBar);
            this.MinimumSize = new System.Drawing.Size(400, 400);
            this.Name = "WSD9HomeScreenForm";
            this.Text = "WSD9HomeScreenForm";
            this.VisualStyleHolder = C1.Win.C1Ribbon.VisualStyle.Custom;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.WSD9HomeScreenForm_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.WSD9HomeScreenForm_FormClosed);
            this.Load += new System.EventHandler(this.WSD9HomeScreenForm_Load);
            this.Shown += new System.EventHandler(this.WSD9HomeScreenForm_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.formStatusBar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.formSizer)).EndInit();
            this.formSizer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.MembersFlexGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.formInputPanel)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private C1.Win.C1Ribbon.C1StatusBar formStatusBar;
        private C1.Win.C1Sizer.C1Sizer formSizer;
        private C1.Win.C1InputPanel.C1InputPanel formInputPanel;
        private C1.Win.C1InputPanel.InputButton RefreshButton;
        private C1.Win.C1FlexGrid.C1FlexGrid MembersFlexGrid;
        private C1.Win.C1InputPanel.InputLabel RegisterAddressLabel;
        private C1.Win.C1InputPanel.InputNumericBox RegisterAddressNumBox;
        private C1.Win.C1InputPanel.InputLabel RegisterCountLabel;
        private C1.Win.C1InputPanel.InputNumericBox RegisterCountNumBox;
        private C1.Win.C1InputPanel.InputImage InfoImage;
        private C1.Win.C1InputPanel.InputLabel InfoLabel;
    }
}
