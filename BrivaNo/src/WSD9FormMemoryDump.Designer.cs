namespace BrivaNo
{
    partial class WSD9FormMemoryDump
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WSD9FormMemoryDump));
            this.stsBarMain = new C1.Win.C1Ribbon.C1StatusBar();
            this.rlblStatus = new C1.Win.C1Ribbon.RibbonLabel();
            this.rpgbProgress = new C1.Win.C1Ribbon.RibbonProgressBar();
            this.fgItems = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.tmrUpload = new System.Windows.Forms.Timer(this.components);
            this.tmrNewSession = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.stsBarMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fgItems)).BeginInit();
            this.SuspendLayout();
            // 
            // stsBarMain
            // 
            this.stsBarMain.AutoSizeElement = C1.Framework.AutoSizeElement.Width;
            this.stsBarMain.CapturedElement = null;
            this.stsBarMain.HandleElementFocus = false;
            this.stsBarMain.LeftPaneItems.Add(this.rlblStatus);
            this.stsBarMain.Location = new System.Drawing.Point(0, 319);
            this.stsBarMain.Name = "stsBarMain";
            this.stsBarMain.RightPaneItems.Add(this.rpgbProgress);
            this.stsBarMain.Size = new System.Drawing.Size(601, 22);
            // 
            // rlblStatus
            // 
            this.rlblStatus.Name = "rlblStatus";
            this.rlblStatus.SmallImage = ((System.Drawing.Image)(resources.GetObject("rlblStatus.SmallImage")));
            // 
            // rpgbProgress
            // 
            this.rpgbProgress.Name = "rpgbProgress";
            // 
            // fgItems
            // 
            this.fgItems.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.fgItems.AllowEditing = false;
            this.fgItems.ColumnInfo = "2,1,0,0,0,85,Columns:0{Width:139;AllowDragging:False;AllowEditing:False;Style:\"DataType:System.String;TextAlign:LeftCenter;\";}\t";
            this.fgItems.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fgItems.ExtendLastCol = true;
            this.fgItems.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.Heavy;
            this.fgItems.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.fgItems.Location = new System.Drawing.Point(0, 0);
            this.fgItems.Name = "fgItems";
            this.fgItems.Padding = new System.Windows.Forms.Padding(10);
            this.fgItems.Rows.Count = 2;
            this.fgItems.Rows.DefaultSize = 17;
            this.fgItems.Rows.Fixed = 2;
            this.fgItems.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.fgItems.Size = new System.Drawing.Size(601, 319);
            this.fgItems.StyleInfo = resources.GetString("fgItems.StyleInfo");
            this.fgItems.TabIndex = 18;
            this.fgItems.Tree.Column = 0;
            this.fgItems.Tree.Indent = 16;
            this.fgItems.Tree.Style = C1.Win.C1FlexGrid.TreeStyleFlags.CompleteLeaf;
            // 
            // tmrUpload
            // 
            this.tmrUpload.Interval = 500;
            this.tmrUpload.Tick += new System.EventHandler(this.tmrUpload_Tick);
            // 
            // tmrNewSession
            // 
            this.tmrNewSession.Interval = 1000;
            this.tmrNewSession.Tick += new System.EventHandler(this.tmrNewSession_Tick);
            // 
            // WSD9FormMemoryDump
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(246)))), ((int)(((byte)(246)))));
            this.ClientSize = new System.Drawing.Size(601, 341);
            this.Controls.Add(this.fgItems);
            this.Controls.Add(this.stsBarMain);
            this.Name = "WSD9FormMemoryDump";
            this.Text = "WSD9FormMemoryDump";
            this.VisualStyleHolder = C1.Win.C1Ribbon.VisualStyle.Custom;
            this.Activated += new System.EventHandler(this.WSD9FormMemoryDump_Activated);
            this.Deactivate += new System.EventHandler(this.WSD9FormMemoryDump_Deactivate);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.WSD9FormMemoryDump_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.WSD9FormMemoryDump_FormClosed);
            this.Load += new System.EventHandler(this.WSD9FormMemoryDump_Load);
            this.Shown += new System.EventHandler(this.WSD9FormMemoryDump_Shown);
            this.Enter += new System.EventHandler(this.WSD9FormMemoryDump_Enter);
            ((System.ComponentModel.ISupportInitialize)(this.stsBarMain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fgItems)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private C1.Win.C1Ribbon.C1StatusBar stsBarMain;
        private C1.Win.C1Ribbon.RibbonLabel rlblStatus;
        private C1.Win.C1FlexGrid.C1FlexGrid fgItems;
        private C1.Win.C1Ribbon.RibbonProgressBar rpgbProgress;
        private System.Windows.Forms.Timer tmrUpload;
        private System.Windows.Forms.Timer tmrNewSession;
    }
}
