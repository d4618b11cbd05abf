namespace WinSD9
{
    partial class TxmComHistory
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TxmComHistory));
            this.imglMisc = new System.Windows.Forms.ImageList(this.components);
            this.stsBarMain = new C1.Win.C1Ribbon.C1StatusBar();
            this.rlblTransmitter = new C1.Win.C1Ribbon.RibbonLabel();
            this.rlblItem = new C1.Win.C1Ribbon.RibbonLabel();
            this.rlblItemCount = new C1.Win.C1Ribbon.RibbonLabel();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.butNew = new System.Windows.Forms.ToolStripButton();
            this.butProperty = new System.Windows.Forms.ToolStripButton();
            this.butDelete = new System.Windows.Forms.ToolStripButton();
            this.butRefresh = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.butExportHistory = new System.Windows.Forms.ToolStripButton();
            this.lblCapacity = new System.Windows.Forms.ToolStripLabel();
            this.txtCapacity = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.butComView = new System.Windows.Forms.ToolStripButton();
            this.butItemView = new System.Windows.Forms.ToolStripButton();
            this.fgComHistoryView = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.fgItemHistoryView = new C1.Win.C1FlexGrid.C1FlexGrid();
            ((System.ComponentModel.ISupportInitialize)(this.stsBarMain)).BeginInit();
            this.toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fgComHistoryView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fgItemHistoryView)).BeginInit();
            this.SuspendLayout();
            // 
            // imglMisc
            // 
            this.imglMisc.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imglMisc.ImageStream")));
            this.imglMisc.TransparentColor = System.Drawing.Color.Transparent;
            this.imglMisc.Images.SetKeyName(0, "connect.png");
            this.imglMisc.Images.SetKeyName(1, "connectNot.png");
            // 
            // stsBarMain
            // 
            this.stsBarMain.AutoSizeElement = C1.Framework.AutoSizeElement.Width;
            this.stsBarMain.CapturedElement = null;
            this.stsBarMain.HandleElementFocus = false;
            this.stsBarMain.LeftPaneItems.Add(this.rlblTransmitter);
            this.stsBarMain.LeftPaneItems.Add(this.rlblItem);
            this.stsBarMain.Location = new System.Drawing.Point(0, 303);
            this.stsBarMain.Name = "stsBarMain";
            this.stsBarMain.RightPaneItems.Add(this.rlblItemCount);
            this.stsBarMain.Size = new System.Drawing.Size(519, 23);
            // 
            // rlblTransmitter
            // 
            this.rlblTransmitter.Name = "rlblTransmitter";
            this.rlblTransmitter.Visible = false;
            // 
            // rlblItem
            // 
            this.rlblItem.Name = "rlblItem";
            this.rlblItem.SmallImage = global::WinSD9.Properties.Resources.PropertiesHS;
            this.rlblItem.Visible = false;
            // 
            // rlblItemCount
            // 
            this.rlblItemCount.Name = "rlblItemCount";
            this.rlblItemCount.Text = "Label";
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.butNew,
            this.butProperty,
            this.butDelete,
            this.butRefresh,
            this.toolStripSeparator1,
            this.butExportHistory,
            this.lblCapacity,
            this.txtCapacity,
            this.toolStripSeparator2,
            this.butComView,
            this.butItemView});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(519, 25);
            this.toolStrip1.TabIndex = 19;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // butNew
            // 
            this.butNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.butNew.Image = global::WinSD9.Properties.Resources.newDoc;
            this.butNew.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.butNew.Name = "butNew";
            this.butNew.Size = new System.Drawing.Size(23, 22);
            this.butNew.Text = "toolStripButton1";
            this.butNew.Click += new System.EventHandler(this.butNew_Click);
            // 
            // butProperty
            // 
            this.butProperty.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.butProperty.Image = global::WinSD9.Properties.Resources.PropertiesHS;
            this.butProperty.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.butProperty.Name = "butProperty";
            this.butProperty.Size = new System.Drawing.Size(23, 22);
            this.butProperty.Text = "toolStripButton1";
            this.butProperty.Click += new System.EventHandler(this.butProperty_Click);
            // 
            // butDelete
            // 
            this.butDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.butDelete.Image = global::WinSD9.Properties.Resources.cmd_delete;
            this.butDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.butDelete.Name = "butDelete";
            this.butDelete.Size = new System.Drawing.Size(23, 22);
            this.butDelete.Text = "toolStripButton1";
            this.butDelete.Click += new System.EventHandler(this.butDelete_Click);
            // 
            // butRefresh
            // 
            this.butRefresh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.butRefresh.Image = global::WinSD9.Properties.Resources.RefreshDocViewHS;
            this.butRefresh.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.butRefresh.Name = "butRefresh";
            this.butRefresh.Size = new System.Drawing.Size(23, 22);
            this.butRefresh.Text = "toolStripButton1";
            this.butRefresh.Click += new System.EventHandler(this.butRefresh_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // butExportHistory
            // 
            this.butExportHistory.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.butExportHistory.Image = global::WinSD9.Properties.Resources.Excel;
            this.butExportHistory.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.butExportHistory.Name = "butExportHistory";
            this.butExportHistory.Size = new System.Drawing.Size(23, 22);
            this.butExportHistory.Click += new System.EventHandler(this.butExportHistory_Click);
            // 
            // lblCapacity
            // 
            this.lblCapacity.Name = "lblCapacity";
            this.lblCapacity.Size = new System.Drawing.Size(56, 22);
            this.lblCapacity.Text = "Capacity:";
            // 
            // txtCapacity
            // 
            this.txtCapacity.Name = "txtCapacity";
            this.txtCapacity.Size = new System.Drawing.Size(50, 25);
            this.txtCapacity.Leave += new System.EventHandler(this.txtCapacity_Leave);
            this.txtCapacity.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtCapacity_KeyDown);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // butComView
            // 
            this.butComView.Checked = true;
            this.butComView.CheckState = System.Windows.Forms.CheckState.Checked;
            this.butComView.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.butComView.Image = global::WinSD9.Properties.Resources.connect;
            this.butComView.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.butComView.Name = "butComView";
            this.butComView.Size = new System.Drawing.Size(23, 22);
            this.butComView.Text = "toolStripButton1";
            this.butComView.Click += new System.EventHandler(this.butComView_Click);
            // 
            // butItemView
            // 
            this.butItemView.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.butItemView.Image = global::WinSD9.Properties.Resources.itemView;
            this.butItemView.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.butItemView.Name = "butItemView";
            this.butItemView.Size = new System.Drawing.Size(23, 22);
            this.butItemView.Text = "toolStripButton2";
            this.butItemView.Click += new System.EventHandler(this.butItemView_Click);
            // 
            // fgComHistoryView
            // 
            this.fgComHistoryView.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.fgComHistoryView.AllowEditing = false;
            this.fgComHistoryView.AutoClipboard = true;
            this.fgComHistoryView.ColumnInfo = resources.GetString("fgComHistoryView.ColumnInfo");
            this.fgComHistoryView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fgComHistoryView.ExtendLastCol = true;
            this.fgComHistoryView.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.Heavy;
            this.fgComHistoryView.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.fgComHistoryView.Location = new System.Drawing.Point(0, 25);
            this.fgComHistoryView.Name = "fgComHistoryView";
            this.fgComHistoryView.Rows.Count = 5;
            this.fgComHistoryView.Rows.DefaultSize = 17;
            this.fgComHistoryView.ScrollOptions = C1.Win.C1FlexGrid.ScrollFlags.ShowScrollTips;
            this.fgComHistoryView.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
            this.fgComHistoryView.Size = new System.Drawing.Size(519, 278);
            this.fgComHistoryView.StyleInfo = resources.GetString("fgComHistoryView.StyleInfo");
            this.fgComHistoryView.TabIndex = 21;
            this.fgComHistoryView.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.Office2007Blue;
            this.fgComHistoryView.AfterSelChange += new C1.Win.C1FlexGrid.RangeEventHandler(this.fgHistory_AfterSelChange);
            this.fgComHistoryView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.fgComHistoryView_KeyDown);
            this.fgComHistoryView.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.fgComHistoryView_MouseDoubleClick);
            // 
            // fgItemHistoryView
            // 
            this.fgItemHistoryView.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.fgItemHistoryView.AllowEditing = false;
            this.fgItemHistoryView.AutoClipboard = true;
            this.fgItemHistoryView.ColumnInfo = resources.GetString("fgItemHistoryView.ColumnInfo");
            this.fgItemHistoryView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fgItemHistoryView.ExtendLastCol = true;
            this.fgItemHistoryView.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.Heavy;
            this.fgItemHistoryView.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.fgItemHistoryView.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.None;
            this.fgItemHistoryView.Location = new System.Drawing.Point(0, 25);
            this.fgItemHistoryView.Name = "fgItemHistoryView";
            this.fgItemHistoryView.Rows.Count = 5;
            this.fgItemHistoryView.Rows.DefaultSize = 17;
            this.fgItemHistoryView.ScrollOptions = C1.Win.C1FlexGrid.ScrollFlags.ShowScrollTips;
            this.fgItemHistoryView.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
            this.fgItemHistoryView.Size = new System.Drawing.Size(519, 278);
            this.fgItemHistoryView.StyleInfo = resources.GetString("fgItemHistoryView.StyleInfo");
            this.fgItemHistoryView.TabIndex = 23;
            this.fgItemHistoryView.Visible = false;
            this.fgItemHistoryView.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.Office2007Blue;
            this.fgItemHistoryView.AfterSelChange += new C1.Win.C1FlexGrid.RangeEventHandler(this.fgItemHistoryView_AfterSelChange);
            this.fgItemHistoryView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.fgItemHistoryView_KeyDown);
            this.fgItemHistoryView.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.fgItemHistoryView_MouseDoubleClick);
            // 
            // TxmComHistory
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(519, 326);
            this.Controls.Add(this.fgItemHistoryView);
            this.Controls.Add(this.fgComHistoryView);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.stsBarMain);
            this.KeyPreview = true;
            this.Name = "TxmComHistory";
            this.Text = "ComHistory";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TxmComHistory_FormClosing);
            this.Load += new System.EventHandler(this.TxmComHistory_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TxmComHistory_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.stsBarMain)).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fgComHistoryView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fgItemHistoryView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ImageList imglMisc;
        private C1.Win.C1Ribbon.C1StatusBar stsBarMain;
        private C1.Win.C1Ribbon.RibbonLabel rlblTransmitter;
        private C1.Win.C1Ribbon.RibbonLabel rlblItem;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton butNew;
        private System.Windows.Forms.ToolStripButton butProperty;
        private System.Windows.Forms.ToolStripButton butDelete;
        private System.Windows.Forms.ToolStripButton butRefresh;
        private C1.Win.C1FlexGrid.C1FlexGrid fgComHistoryView;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton butExportHistory;
        private System.Windows.Forms.ToolStripLabel lblCapacity;
        private System.Windows.Forms.ToolStripTextBox txtCapacity;
        private C1.Win.C1Ribbon.RibbonLabel rlblItemCount;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton butComView;
        private System.Windows.Forms.ToolStripButton butItemView;
        private C1.Win.C1FlexGrid.C1FlexGrid fgItemHistoryView;
    }
}
