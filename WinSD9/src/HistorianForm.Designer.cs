namespace WinSD9
{
    partial class HistorianForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HistorianForm));
            this.stsBarMain = new C1.Win.C1Ribbon.C1StatusBar();
            this.lblHistoryInfo = new C1.Win.C1Ribbon.RibbonLabel();
            this.tsBrowser = new System.Windows.Forms.ToolStrip();
            this.butNewHistorian = new System.Windows.Forms.ToolStripButton();
            this.butSave = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.butShowGroups = new System.Windows.Forms.ToolStripButton();
            this.butRefresh = new System.Windows.Forms.ToolStripButton();
            this.fgItems = new C1FlexGroup.C1FlexGroup();
            this.butExport = new System.Windows.Forms.ToolStripButton();
            ((System.ComponentModel.ISupportInitialize)(this.stsBarMain)).BeginInit();
            this.tsBrowser.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fgItems)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fgItems.Grid)).BeginInit();
            this.SuspendLayout();
            // 
            // stsBarMain
            // 
            this.stsBarMain.LeftPaneItems.Add(this.lblHistoryInfo);
            this.stsBarMain.Location = new System.Drawing.Point(0, 335);
            this.stsBarMain.Name = "stsBarMain";
            this.stsBarMain.RightPaneWidth = 0;
            this.stsBarMain.Size = new System.Drawing.Size(523, 23);
            // 
            // lblHistoryInfo
            // 
            this.lblHistoryInfo.Name = "lblHistoryInfo";
            this.lblHistoryInfo.SmallImage = ((System.Drawing.Image)(resources.GetObject("lblHistoryInfo.SmallImage")));
            this.lblHistoryInfo.Text = "22 entries found";
            // 
            // tsBrowser
            // 
            this.tsBrowser.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsBrowser.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.butNewHistorian,
            this.butSave,
            this.butExport,
            this.toolStripSeparator2,
            this.butShowGroups,
            this.butRefresh});
            this.tsBrowser.Location = new System.Drawing.Point(0, 0);
            this.tsBrowser.Name = "tsBrowser";
            this.tsBrowser.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.tsBrowser.Size = new System.Drawing.Size(523, 25);
            this.tsBrowser.TabIndex = 18;
            this.tsBrowser.Text = "toolStrip1";
            // 
            // butNewHistorian
            // 
            this.butNewHistorian.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.butNewHistorian.Image = global::WinSD9.Properties.Resources.newDoc;
            this.butNewHistorian.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.butNewHistorian.Name = "butNewHistorian";
            this.butNewHistorian.Size = new System.Drawing.Size(23, 22);
            this.butNewHistorian.Click += new System.EventHandler(this.butNewHistorian_Click);
            // 
            // butSave
            // 
            this.butSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.butSave.Image = global::WinSD9.Properties.Resources.save;
            this.butSave.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.butSave.Name = "butSave";
            this.butSave.Size = new System.Drawing.Size(23, 22);
            this.butSave.Click += new System.EventHandler(this.butSave_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // butShowGroups
            // 
            this.butShowGroups.CheckOnClick = true;
            this.butShowGroups.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.butShowGroups.Image = global::WinSD9.Properties.Resources.Groups;
            this.butShowGroups.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.butShowGroups.Name = "butShowGroups";
            this.butShowGroups.Size = new System.Drawing.Size(23, 22);
            this.butShowGroups.Text = "toolStripButton1";
            this.butShowGroups.Click += new System.EventHandler(this.butGroups_Click);
            // 
            // butRefresh
            // 
            this.butRefresh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.butRefresh.Image = global::WinSD9.Properties.Resources.refresh;
            this.butRefresh.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.butRefresh.Name = "butRefresh";
            this.butRefresh.Size = new System.Drawing.Size(23, 22);
            this.butRefresh.Click += new System.EventHandler(this.butRefresh_Click);
            // 
            // fgItems
            // 
            this.fgItems.BackColor = System.Drawing.SystemColors.ControlDark;
            this.fgItems.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.fgItems.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fgItems.FilterRow = true;
            this.fgItems.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            // 
            // 
            // 
            this.fgItems.Grid.AllowMerging = C1.Win.C1FlexGrid.AllowMergingEnum.Nodes;
            this.fgItems.Grid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.None;
            this.fgItems.Grid.ColumnInfo = "10,1,0,0,0,95,Columns:0{Width:19;}\t";
            this.fgItems.Grid.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.fgItems.Grid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.fgItems.Grid.Location = new System.Drawing.Point(0, 35);
            this.fgItems.Grid.Name = "";
            this.fgItems.Grid.Rows.DefaultSize = 19;
            this.fgItems.Grid.Rows.Fixed = 2;
            this.fgItems.Grid.ShowCursor = true;
            this.fgItems.Grid.Size = new System.Drawing.Size(519, 271);
            this.fgItems.Grid.StyleInfo = resources.GetString("fgItems.Grid.StyleInfo");
            this.fgItems.Grid.TabIndex = 1;
            this.fgItems.Grid.Tree.Style = C1.Win.C1FlexGrid.TreeStyleFlags.Symbols;
            this.fgItems.Grid.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.Office2010Blue;
            this.fgItems.Image = null;
            this.fgItems.Location = new System.Drawing.Point(0, 25);
            this.fgItems.Name = "fgItems";
            this.fgItems.Size = new System.Drawing.Size(523, 310);
            this.fgItems.TabIndex = 21;
            this.fgItems.TabStop = false;
            // 
            // butExport
            // 
            this.butExport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.butExport.Image = global::WinSD9.Properties.Resources.Excel;
            this.butExport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.butExport.Name = "butExport";
            this.butExport.Size = new System.Drawing.Size(23, 22);
            this.butExport.Text = "toolStripButton1";
            this.butExport.Click += new System.EventHandler(this.butExport_Click);
            // 
            // HistorianForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(221)))), ((int)(((byte)(238)))));
            this.ClientSize = new System.Drawing.Size(523, 358);
            this.Controls.Add(this.fgItems);
            this.Controls.Add(this.tsBrowser);
            this.Controls.Add(this.stsBarMain);
            this.Name = "HistorianForm";
            this.Text = "HistorianForm";
            this.VisualStyleHolder = C1.Win.C1Ribbon.VisualStyle.Office2010Blue;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.HistorianForm_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.HistorianForm_FormClosed);
            this.Load += new System.EventHandler(this.HistorianForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.stsBarMain)).EndInit();
            this.tsBrowser.ResumeLayout(false);
            this.tsBrowser.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fgItems.Grid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fgItems)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private C1.Win.C1Ribbon.C1StatusBar stsBarMain;
        private C1.Win.C1Ribbon.RibbonLabel lblHistoryInfo;
        private System.Windows.Forms.ToolStrip tsBrowser;
        private System.Windows.Forms.ToolStripButton butNewHistorian;
        private System.Windows.Forms.ToolStripButton butSave;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton butShowGroups;
        private System.Windows.Forms.ToolStripButton butRefresh;
        private C1FlexGroup.C1FlexGroup fgItems;
        private System.Windows.Forms.ToolStripButton butExport;
    }
}
