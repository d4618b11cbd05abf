namespace WinSD9
{
    partial class TxmBrowser
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private C1.Win.C1Ribbon.C1StatusBar stsBarMain;
        private C1.Win.C1Ribbon.RibbonLabel rlblTransmitter;
        private C1.Win.C1Ribbon.RibbonLabel rlblItem;
        private System.Windows.Forms.ToolStrip tsBrowser;
        private System.Windows.Forms.ToolStripButton butStart;
        private System.Windows.Forms.ToolStripButton butPause;
        private System.Windows.Forms.ToolStripButton butStop;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripLabel lblRefreshTime;
        private System.Windows.Forms.ToolStripTextBox txtRefreshTime;
        private System.Windows.Forms.ToolStripButton butRefresh;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private C1.Win.C1FlexGrid.C1FlexGrid fgItems;
        private System.Windows.Forms.ToolStripButton butSave;
        private System.Windows.Forms.ToolStripButton butOpen;
        private System.Windows.Forms.Timer tmrUpdate;
        private System.Windows.Forms.ToolStripButton butAdd;
        private System.Windows.Forms.ToolStripButton butDelete;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripLabel lblRefreshTimeUnit;
        private System.Windows.Forms.ToolStripButton butNewTxmBrowser;
        private System.Windows.Forms.ToolStripButton butIncreaseDecimals;
        private System.Windows.Forms.ToolStripButton butDecreaseDecimals;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;

        /// <summary>
        /// Clean less used resources
        /// </summary>
        /// <param name="disposing">True if managed resources have to be erased</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code du Concepteur de composants

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TxmBrowser));
            this.stsBarMain = new C1.Win.C1Ribbon.C1StatusBar();
            this.rlblTransmitter = new C1.Win.C1Ribbon.RibbonLabel();
            this.rlblItem = new C1.Win.C1Ribbon.RibbonLabel();
            this.tsBrowser = new System.Windows.Forms.ToolStrip();
            this.butNewTxmBrowser = new System.Windows.Forms.ToolStripButton();
            this.butOpen = new System.Windows.Forms.ToolStripButton();
            this.butSave = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.butAdd = new System.Windows.Forms.ToolStripButton();
            this.butDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.butIncreaseDecimals = new System.Windows.Forms.ToolStripButton();
            this.butDecreaseDecimals = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.butStart = new System.Windows.Forms.ToolStripButton();
            this.butPause = new System.Windows.Forms.ToolStripButton();
            this.butStop = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.lblRefreshTime = new System.Windows.Forms.ToolStripLabel();
            this.txtRefreshTime = new System.Windows.Forms.ToolStripTextBox();
            this.lblRefreshTimeUnit = new System.Windows.Forms.ToolStripLabel();
            this.butRefresh = new System.Windows.Forms.ToolStripButton();
            this.fgItems = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.tmrUpdate = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.stsBarMain)).BeginInit();
            this.tsBrowser.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fgItems)).BeginInit();
            this.SuspendLayout();
            // 
            // stsBarMain
            // 
            this.stsBarMain.AutoSizeElement = C1.Framework.AutoSizeElement.Vertical;
            this.stsBarMain.CapturedElement = null;
            this.stsBarMain.HandleElementFocus = false;
            this.stsBarMain.LeftPaneItems.Add(this.rlblTransmitter);
            this.stsBarMain.LeftPaneItems.Add(this.rlblItem);
            this.stsBarMain.Location = new System.Drawing.Point(0, 313);
            this.stsBarMain.Name = "stsBarMain";
            this.stsBarMain.RightPaneWidth = 0;
            this.stsBarMain.Size = new System.Drawing.Size(463, 23);
            // 
            // rlblTransmitter
            // 
            this.rlblTransmitter.Name = "rlblTransmitter";
            this.rlblTransmitter.SmallImage = global::WinSD9.Properties.Resources.comIdle;
            this.rlblTransmitter.Text = "Transmitter";
            // 
            // rlblItem
            // 
            this.rlblItem.Name = "rlblItem";
            this.rlblItem.SmallImage = global::WinSD9.Properties.Resources.PropertiesHS;
            this.rlblItem.Text = "Item";
            // 
            // tsBrowser
            // 
            this.tsBrowser.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsBrowser.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.butNewTxmBrowser,
            this.butOpen,
            this.butSave,
            this.toolStripSeparator2,
            this.butAdd,
            this.butDelete,
            this.toolStripSeparator3,
            this.butIncreaseDecimals,
            this.butDecreaseDecimals,
            this.toolStripSeparator4,
            this.butStart,
            this.butPause,
            this.butStop,
            this.toolStripSeparator1,
            this.lblRefreshTime,
            this.txtRefreshTime,
            this.lblRefreshTimeUnit,
            this.butRefresh});
            this.tsBrowser.Location = new System.Drawing.Point(0, 0);
            this.tsBrowser.Name = "tsBrowser";
            this.tsBrowser.Size = new System.Drawing.Size(463, 25);
            this.tsBrowser.TabIndex = 12;
            this.tsBrowser.Text = "toolStrip1";
            // 
            // butNewTxmBrowser
            // 
            this.butNewTxmBrowser.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.butNewTxmBrowser.Image = global::WinSD9.Properties.Resources.newDoc;
            this.butNewTxmBrowser.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.butNewTxmBrowser.Name = "butNewTxmBrowser";
            this.butNewTxmBrowser.Size = new System.Drawing.Size(23, 22);
            this.butNewTxmBrowser.Click += new System.EventHandler(this.butNewTxmBrowser_Click);
            // 
            // butOpen
            // 
            this.butOpen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.butOpen.Image = global::WinSD9.Properties.Resources.openHS;
            this.butOpen.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.butOpen.Name = "butOpen";
            this.butOpen.Size = new System.Drawing.Size(23, 22);
            this.butOpen.Click += new System.EventHandler(this.butOpen_Click);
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
            // butAdd
            // 
            this.butAdd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.butAdd.Image = global::WinSD9.Properties.Resources.Add;
            this.butAdd.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.butAdd.Name = "butAdd";
            this.butAdd.Size = new System.Drawing.Size(23, 22);
            this.butAdd.Click += new System.EventHandler(this.butAdd_Click);
            // 
            // butDelete
            // 
            this.butDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.butDelete.Image = global::WinSD9.Properties.Resources.cmd_delete;
            this.butDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.butDelete.Name = "butDelete";
            this.butDelete.Size = new System.Drawing.Size(23, 22);
            this.butDelete.Click += new System.EventHandler(this.butDelete_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // butIncreaseDecimals
            // 
            this.butIncreaseDecimals.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.butIncreaseDecimals.Image = global::WinSD9.Properties.Resources.increaseDecimals;
            this.butIncreaseDecimals.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.butIncreaseDecimals.Name = "butIncreaseDecimals";
            this.butIncreaseDecimals.Size = new System.Drawing.Size(23, 22);
            this.butIncreaseDecimals.Text = "toolStripButton1";
            this.butIncreaseDecimals.Click += new System.EventHandler(this.butIncreaseDecimals_Click);
            // 
            // butDecreaseDecimals
            // 
            this.butDecreaseDecimals.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.butDecreaseDecimals.Image = global::WinSD9.Properties.Resources.decreaseDecimals;
            this.butDecreaseDecimals.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.butDecreaseDecimals.Name = "butDecreaseDecimals";
            this.butDecreaseDecimals.Size = new System.Drawing.Size(23, 22);
            this.butDecreaseDecimals.Click += new System.EventHandler(this.butDecreaseDecimals_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
            // 
            // butStart
            // 
            this.butStart.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.butStart.Image = global::WinSD9.Properties.Resources.DataContainer_MoveNextHS;
            this.butStart.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.butStart.Name = "butStart";
            this.butStart.Size = new System.Drawing.Size(23, 22);
            this.butStart.Click += new System.EventHandler(this.butStart_Click);
            // 
            // butPause
            // 
            this.butPause.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.butPause.Enabled = false;
            this.butPause.Image = global::WinSD9.Properties.Resources.PauseHS;
            this.butPause.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.butPause.Name = "butPause";
            this.butPause.Size = new System.Drawing.Size(23, 22);
            this.butPause.Click += new System.EventHandler(this.butPause_Click);
            // 
            // butStop
            // 
            this.butStop.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.butStop.Enabled = false;
            this.butStop.Image = global::WinSD9.Properties.Resources.StopHS;
            this.butStop.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.butStop.Name = "butStop";
            this.butStop.Size = new System.Drawing.Size(23, 22);
            this.butStop.Click += new System.EventHandler(this.butStop_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // lblRefreshTime
            // 
            this.lblRefreshTime.Name = "lblRefreshTime";
            this.lblRefreshTime.Size = new System.Drawing.Size(79, 22);
            this.lblRefreshTime.Text = "Refresh Time:";
            // 
            // txtRefreshTime
            // 
            this.txtRefreshTime.Name = "txtRefreshTime";
            this.txtRefreshTime.Size = new System.Drawing.Size(30, 25);
            this.txtRefreshTime.Leave += new System.EventHandler(this.txtRefreshTime_Leave);
            this.txtRefreshTime.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtRefreshTime_KeyPress);
            // 
            // lblRefreshTimeUnit
            // 
            this.lblRefreshTimeUnit.Name = "lblRefreshTimeUnit";
            this.lblRefreshTimeUnit.Size = new System.Drawing.Size(20, 22);
            this.lblRefreshTimeUnit.Text = "[s]";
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
            this.fgItems.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.fgItems.AllowEditing = false;
            this.fgItems.AutoClipboard = true;
            this.fgItems.ColumnInfo = resources.GetString("fgItems.ColumnInfo");
            this.fgItems.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fgItems.ExtendLastCol = true;
            this.fgItems.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.Heavy;
            this.fgItems.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.fgItems.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.None;
            this.fgItems.Location = new System.Drawing.Point(0, 25);
            this.fgItems.Name = "fgItems";
            this.fgItems.Padding = new System.Windows.Forms.Padding(10, 10, 10, 10);
            this.fgItems.Rows.Count = 5;
            this.fgItems.Rows.DefaultSize = 17;
            this.fgItems.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.fgItems.Size = new System.Drawing.Size(463, 288);
            this.fgItems.StyleInfo = resources.GetString("fgItems.StyleInfo");
            this.fgItems.TabIndex = 16;
            this.fgItems.Tree.Column = 0;
            this.fgItems.Tree.Indent = 16;
            this.fgItems.Tree.Style = ((C1.Win.C1FlexGrid.TreeStyleFlags)(((C1.Win.C1FlexGrid.TreeStyleFlags.Lines | C1.Win.C1FlexGrid.TreeStyleFlags.Symbols) 
            | C1.Win.C1FlexGrid.TreeStyleFlags.Leaf)));
            this.fgItems.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.Office2007Blue;
            this.fgItems.StartEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.fgItems_StartEdit);
            this.fgItems.LeaveEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.fgItems_LeaveEdit);
            this.fgItems.KeyDown += new System.Windows.Forms.KeyEventHandler(this.fgItems_KeyDown);
            this.fgItems.MouseClick += new System.Windows.Forms.MouseEventHandler(this.fgItems_MouseClick);
            this.fgItems.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.fgItems_MouseDoubleClick);
            // 
            // tmrUpdate
            // 
            this.tmrUpdate.Tick += new System.EventHandler(this.tmrUpdate_Tick);
            // 
            // TxmBrowser
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(463, 336);
            this.Controls.Add(this.fgItems);
            this.Controls.Add(this.tsBrowser);
            this.Controls.Add(this.stsBarMain);
            this.KeyPreview = true;
            this.Name = "TxmBrowser";
            this.Text = "TxmBrowser";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TxmBrowser_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.TxmBrowser_FormClosed);
            this.Load += new System.EventHandler(this.TxmBrowser_Load);
            this.Shown += new System.EventHandler(this.TxmBrowser_Shown);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TxmBrowser_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.stsBarMain)).EndInit();
            this.tsBrowser.ResumeLayout(false);
            this.tsBrowser.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fgItems)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
