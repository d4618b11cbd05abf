namespace BrivaNo.Functions.Calibrator.Scales
{
    partial class WSD9FormScaleComHistory
    {
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WSD9FormScaleComHistory));
            this.formStatusBar = new C1.Win.C1Ribbon.C1StatusBar();
            this.scaleLabel = new C1.Win.C1Ribbon.RibbonLabel();
            this.itemCountLabel = new C1.Win.C1Ribbon.RibbonLabel();
            this.formSizer = new C1.Win.C1Sizer.C1Sizer();
            this.comHistoryFlexGrid = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.toolbarInputPanel = new C1.Win.C1InputPanel.C1InputPanel();
            this.newButton = new C1.Win.C1InputPanel.InputButton();
            this.refreshButton = new C1.Win.C1InputPanel.InputButton();
            ((System.ComponentModel.ISupportInitialize)(this.formStatusBar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.formSizer)).BeginInit();
            this.formSizer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comHistoryFlexGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.toolbarInputPanel)).BeginInit();
            this.SuspendLayout();
            // 
            // formStatusBar
            // 
            this.formStatusBar.AutoSizeElement = C1.Framework.AutoSizeElement.Width;
            this.formStatusBar.CapturedElement = null;
            this.formStatusBar.HandleElementFocus = false;
            this.formStatusBar.LeftPaneItems.Add(this.scaleLabel);
            this.formStatusBar.Location = new System.Drawing.Point(0, 239);
            this.formStatusBar.Name = "formStatusBar";
            this.formStatusBar.RightPaneItems.Add(this.itemCountLabel);
            this.formStatusBar.Size = new System.Drawing.Size(284, 22);
            // 
            // scaleLabel
            // 
            this.scaleLabel.Name = "scaleLabel";
            this.scaleLabel.Visible = false;
            // 
            // itemCountLabel
            // 
            this.itemCountLabel.Name = "itemCountLabel";
            this.itemCountLabel.SmallImage = ((System.Drawing.Image)(resources.GetObject("itemCountLabel.SmallImage")));
            // 
            // formSizer
            // 
            this.formSizer.Controls.Add(this.comHistoryFlexGrid);
            this.formSizer.Controls.Add(this.toolbarInputPanel);
            this.formSizer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.formSizer.GridDefinition = "11.7154811715481:False:True;83.2635983263598:False:False;\t97.1830985915493:False:False;";
            this.formSizer.Location = new System.Drawing.Point(0, 0);
            this.formSizer.Name = "formSizer";
            this.formSizer.Size = new System.Drawing.Size(284, 239);
            this.formSizer.TabIndex = 1;
            this.formSizer.Text = "c1Sizer1";
            // 
            // comHistoryFlexGrid
            // 
            this.comHistoryFlexGrid.AutoClipboard = true;
            this.comHistoryFlexGrid.ColumnInfo = "10,1,0,0,0,95,Columns:";
            this.comHistoryFlexGrid.Location = new System.Drawing.Point(4, 36);
            this.comHistoryFlexGrid.Name = "comHistoryFlexGrid";
            this.comHistoryFlexGrid.Rows.DefaultSize = 19;
            this.comHistoryFlexGrid.Size = new System.Drawing.Size(276, 199);
            this.comHistoryFlexGrid.TabIndex = 1;
            // 
            // toolbarInputPanel
            // 
            this.toolbarInputPanel.AutoSizeElement = C1.Framework.AutoSizeElement.Both;
            this.toolbarInputPanel.CapturedElement = null;
            this.toolbarInputPanel.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.toolbarInputPanel.Items.Add(this.newButton);
            this.toolbarInputPanel.Items.Add(this.refreshButton);
            this.toolbarInputPanel.Location = new System.Drawing.Point(4, 4);
            this.toolbarInputPanel.Name = "toolbarInputPanel";
            this.toolbarInputPanel.Size = new System.Drawing.Size(276, 28);
            this.toolbarInputPanel.TabIndex = 0;
            // 
            // newButton
            // 
            this.newButton.Break = C1.Win.C1InputPanel.BreakType.None;
            this.newButton.Image = global::BrivaNo.Properties.Resources.newDoc;
            this.newButton.Name = "newButton";
            this.newButton.TabStop = false;
            this.newButton.Click += new System.EventHandler(this.newButton_Click);
            // 
            // refreshButton
            // 
            this.refreshButton.Break = C1.Win.C1InputPanel.BreakType.None;
            this.refreshButton.Image = global::BrivaNo.Properties.Resources.RefreshDocViewHS;
            this.refreshButton.Name = "refreshButton";
            this.refreshButton.TabStop = false;
            this.refreshButton.Click += new System.EventHandler(this.refreshButton_Click);
            // 
            // WSD9FormScaleComHistory
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundColor = System.Drawing.Color.FromArgb(246, 246, 246);
            this.ClientSize = new System.Drawing.Size(284, 261);
            this.Controls.Add(this.formSizer);
            this.Controls.Add(this.formStatusBar);
            this.Name = "WSD9FormScaleComHistory";
            this.Text = "WSD9FormScaleComHistory";
            this.VisualStyleHolder = C1.Win.C1Ribbon.VisualStyle.Custom;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.WSD9FormScaleComHistory_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.WSD9FormScaleComHistory_FormClosed);
            this.Load += new System.EventHandler(this.WSD9FormScaleComHistory_Load);
            this.Shown += new System.EventHandler(this.WSD9FormScaleComHistory_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.formStatusBar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.formSizer)).EndInit();
            this.formSizer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.comHistoryFlexGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.toolbarInputPanel)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private C1.Win.C1Ribbon.C1StatusBar formStatusBar;
        private C1.Win.C1Ribbon.RibbonLabel scaleLabel;
        private C1.Win.C1Ribbon.RibbonLabel itemCountLabel;
        private C1.Win.C1Sizer.C1Sizer formSizer;
        private C1.Win.C1InputPanel.C1InputPanel toolbarInputPanel;
        private C1.Win.C1FlexGrid.C1FlexGrid comHistoryFlexGrid;
        private C1.Win.C1InputPanel.InputButton newButton;
        private C1.Win.C1InputPanel.InputButton refreshButton;
    }
}
