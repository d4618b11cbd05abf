namespace WinSD9
{
    partial class TxmFindItem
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TxmFindItem));
            this.c1CommandLink1 = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandLink3 = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandLink7 = new C1.Win.C1Command.C1CommandLink();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.lblFind = new System.Windows.Forms.ToolStripLabel();
            this.txtFind = new System.Windows.Forms.ToolStripTextBox();
            this.butClear = new System.Windows.Forms.ToolStripButton();
            this.butFind = new System.Windows.Forms.ToolStripButton();
            this.butOK = new System.Windows.Forms.ToolStripButton();
            this.sbarMisc = new C1.Win.C1Ribbon.C1StatusBar();
            this.rlblInfo = new C1.Win.C1Ribbon.RibbonLabel();
            this.fgItems = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sbarMisc)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fgItems)).BeginInit();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblFind,
            this.txtFind,
            this.butClear,
            this.butFind,
            this.butOK});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(541, 25);
            this.toolStrip1.TabIndex = 12;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // lblFind
            // 
            this.lblFind.Name = "lblFind";
            this.lblFind.Size = new System.Drawing.Size(33, 22);
            this.lblFind.Text = "Find:";
            // 
            // txtFind
            // 
            this.txtFind.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtFind.Margin = new System.Windows.Forms.Padding(1, -1, 1, -1);
            this.txtFind.Name = "txtFind";
            this.txtFind.Size = new System.Drawing.Size(200, 27);
            this.txtFind.TextChanged += new System.EventHandler(this.txtFind_TextChanged);
            // 
            // butClear
            // 
            this.butClear.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.butClear.Image = global::WinSD9.Properties.Resources.Erase;
            this.butClear.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.butClear.Name = "butClear";
            this.butClear.Size = new System.Drawing.Size(23, 22);
            this.butClear.Text = "toolStripButton1";
            this.butClear.Click += new System.EventHandler(this.butClear_Click);
            // 
            // butFind
            // 
            this.butFind.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.butFind.Image = global::WinSD9.Properties.Resources.find;
            this.butFind.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.butFind.Name = "butFind";
            this.butFind.Size = new System.Drawing.Size(23, 22);
            this.butFind.Text = "toolStripButton1";
            this.butFind.Click += new System.EventHandler(this.butFind_Click);
            // 
            // butOK
            // 
            this.butOK.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.butOK.Image = global::WinSD9.Properties.Resources.accept;
            this.butOK.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.butOK.Name = "butOK";
            this.butOK.Size = new System.Drawing.Size(23, 22);
            this.butOK.Text = "toolStripButton1";
            this.butOK.Click += new System.EventHandler(this.butOK_Click);
            // 
            // sbarMisc
            // 
            this.sbarMisc.LeftPaneItems.Add(this.rlblInfo);
            this.sbarMisc.Location = new System.Drawing.Point(0, 243);
            this.sbarMisc.Name = "sbarMisc";
            this.sbarMisc.Size = new System.Drawing.Size(541, 23);
            // 
            // rlblInfo
            // 
            this.rlblInfo.Name = "rlblInfo";
            this.rlblInfo.SmallImage = ((System.Drawing.Image)(resources.GetObject("rlblInfo.SmallImage")));
            this.rlblInfo.Text = "-";
            // 
            // fgItems
            // 
            this.fgItems.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.fgItems.AllowEditing = false;
            this.fgItems.ColumnInfo = resources.GetString("fgItems.ColumnInfo");
            this.fgItems.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fgItems.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.Heavy;
            this.fgItems.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.fgItems.Location = new System.Drawing.Point(0, 25);
            this.fgItems.Name = "fgItems";
            this.fgItems.Rows.Count = 5;
            this.fgItems.Rows.DefaultSize = 19;
            this.fgItems.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Cell;
            this.fgItems.Size = new System.Drawing.Size(541, 218);
            this.fgItems.StyleInfo = resources.GetString("fgItems.StyleInfo");
            this.fgItems.TabIndex = 14;
            this.fgItems.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.Office2007Blue;
            this.fgItems.BeforeDoubleClick += new C1.Win.C1FlexGrid.BeforeMouseDownEventHandler(this.fgItems_BeforeDoubleClick);
            // 
            // TxmFindItem
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(541, 266);
            this.Controls.Add(this.fgItems);
            this.Controls.Add(this.sbarMisc);
            this.Controls.Add(this.toolStrip1);
            this.Name = "TxmFindItem";
            this.Text = "TxmFindItem";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TxmFindItem_FormClosing);
            this.Load += new System.EventHandler(this.TxmFindItem_Load);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sbarMisc)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fgItems)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ToolStrip toolStrip1;
        private C1.Win.C1Command.C1CommandLink c1CommandLink1;
        private C1.Win.C1Command.C1CommandLink c1CommandLink3;
        private C1.Win.C1Command.C1CommandLink c1CommandLink7;
        private System.Windows.Forms.ToolStripLabel lblFind;
        private System.Windows.Forms.ToolStripTextBox txtFind;
        private System.Windows.Forms.ToolStripButton butFind;
        private System.Windows.Forms.ToolStripButton butOK;
        private C1.Win.C1Ribbon.C1StatusBar sbarMisc;
        private C1.Win.C1Ribbon.RibbonLabel rlblInfo;
        private C1.Win.C1FlexGrid.C1FlexGrid fgItems;
        private System.Windows.Forms.ToolStripButton butClear;
    }
}
