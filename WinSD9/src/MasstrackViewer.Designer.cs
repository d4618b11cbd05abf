namespace WinSD9
{
    partial class MasstrackViewer
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーで生成されたコード

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MasstrackViewer));
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.butOpen = new System.Windows.Forms.ToolStripButton();
            this.butSave = new System.Windows.Forms.ToolStripButton();
            this.butPrint = new System.Windows.Forms.ToolStripButton();
            this.dtabViewer = new C1.Win.C1Command.C1DockingTab();
            this.dpageTxm0 = new C1.Win.C1Command.C1DockingTabPage();
            this.fgTxm0 = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dtabViewer)).BeginInit();
            this.dtabViewer.SuspendLayout();
            this.dpageTxm0.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fgTxm0)).BeginInit();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.butOpen,
            this.butSave,
            this.butPrint});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(530, 25);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // butOpen
            // 
            this.butOpen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.butOpen.Image = ((System.Drawing.Image)(resources.GetObject("butOpen.Image")));
            this.butOpen.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.butOpen.Name = "butOpen";
            this.butOpen.Size = new System.Drawing.Size(23, 22);
            this.butOpen.Text = "&Open";
            this.butOpen.Click += new System.EventHandler(this.butOpen_Click);
            // 
            // butSave
            // 
            this.butSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.butSave.Image = ((System.Drawing.Image)(resources.GetObject("butSave.Image")));
            this.butSave.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.butSave.Name = "butSave";
            this.butSave.Size = new System.Drawing.Size(23, 22);
            this.butSave.Text = "&Save";
            this.butSave.Click += new System.EventHandler(this.butSave_Click);
            // 
            // butPrint
            // 
            this.butPrint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.butPrint.Image = ((System.Drawing.Image)(resources.GetObject("butPrint.Image")));
            this.butPrint.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.butPrint.Name = "butPrint";
            this.butPrint.Size = new System.Drawing.Size(23, 22);
            this.butPrint.Text = "&Print";
            this.butPrint.Click += new System.EventHandler(this.butPrint_Click);
            // 
            // dtabViewer
            // 
            this.dtabViewer.Alignment = System.Windows.Forms.TabAlignment.Bottom;
            this.dtabViewer.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dtabViewer.CanAutoHide = true;
            this.dtabViewer.CanMoveTabs = true;
            this.dtabViewer.Controls.Add(this.dpageTxm0);
            this.dtabViewer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dtabViewer.Location = new System.Drawing.Point(0, 25);
            this.dtabViewer.Name = "dtabViewer";
            this.dtabViewer.ShowCaption = true;
            this.dtabViewer.Size = new System.Drawing.Size(530, 442);
            this.dtabViewer.SplitterWidth = 6;
            this.dtabViewer.TabIndex = 1;
            this.dtabViewer.TabSizeMode = C1.Win.C1Command.TabSizeModeEnum.Fit;
            this.dtabViewer.TabsSpacing = 5;
            this.dtabViewer.TabStyle = C1.Win.C1Command.TabStyleEnum.Office2007;
            this.dtabViewer.VisualStyle = C1.Win.C1Command.VisualStyle.Custom;
            this.dtabViewer.VisualStyleBase = C1.Win.C1Command.VisualStyle.Office2007Blue;
            // 
            // dpageTxm0
            // 
            this.dpageTxm0.CaptionVisible = true;
            this.dpageTxm0.Controls.Add(this.fgTxm0);
            this.dpageTxm0.Location = new System.Drawing.Point(0, 0);
            this.dpageTxm0.Name = "dpageTxm0";
            this.dpageTxm0.Size = new System.Drawing.Size(530, 418);
            this.dpageTxm0.TabIndex = 0;
            this.dpageTxm0.Text = "Page1";
            // 
            // fgTxm0
            // 
            this.fgTxm0.ColumnInfo = "10,1,0,0,0,85,Columns:";
            this.fgTxm0.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fgTxm0.Location = new System.Drawing.Point(0, 20);
            this.fgTxm0.Name = "fgTxm0";
            this.fgTxm0.Rows.DefaultSize = 17;
            this.fgTxm0.Size = new System.Drawing.Size(530, 398);
            this.fgTxm0.TabIndex = 0;
            // 
            // MasstrackViewer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(246)))), ((int)(((byte)(246)))));
            this.ClientSize = new System.Drawing.Size(530, 467);
            this.Controls.Add(this.dtabViewer);
            this.Controls.Add(this.toolStrip1);
            this.KeyPreview = true;
            this.Name = "MasstrackViewer";
            this.Text = "MasstrackViewer";
            this.VisualStyleHolder = C1.Win.C1Ribbon.VisualStyle.Custom;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MasstrackViewer_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MasstrackViewer_FormClosed);
            this.Load += new System.EventHandler(this.MasstrackViewer_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MasstrackViewer_KeyDown);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dtabViewer)).EndInit();
            this.dtabViewer.ResumeLayout(false);
            this.dpageTxm0.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.fgTxm0)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton butOpen;
        private System.Windows.Forms.ToolStripButton butSave;
        private System.Windows.Forms.ToolStripButton butPrint;
        private C1.Win.C1Command.C1DockingTab dtabViewer;
        private C1.Win.C1Command.C1DockingTabPage dpageTxm0;
        private C1.Win.C1FlexGrid.C1FlexGrid fgTxm0;
    }
}
