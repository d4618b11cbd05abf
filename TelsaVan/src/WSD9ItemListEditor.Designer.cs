namespace TelsaVan
{
  partial class WSD9ItemListEditor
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

    #region Component Designer generated code

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WSD9ItemListEditor));
      this.sizEditor = new C1.Win.C1Sizer.C1Sizer();
      this.lblItemList = new System.Windows.Forms.Label();
      this.fgDest = new C1.Win.C1FlexGrid.C1FlexGrid();
      this.toolStrip1 = new System.Windows.Forms.ToolStrip();
      this.butAddItem = new System.Windows.Forms.ToolStripButton();
      this.butRemoveItem = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
      this.butNewItemList = new System.Windows.Forms.ToolStripButton();
      this.butOpenItemList = new System.Windows.Forms.ToolStripButton();
      this.butSaveItemList = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
      this.butCopyTrasnmitter = new System.Windows.Forms.ToolStripButton();
      this.butPasteTransmitter = new System.Windows.Forms.ToolStripButton();
      this.fgSource = new C1.Win.C1FlexGrid.C1FlexGrid();
      this.txtFindItem = new System.Windows.Forms.TextBox();
      this.lblSearch = new System.Windows.Forms.Label();
      this.cmdTxms = new System.Windows.Forms.ComboBox();
      this.lblTxms = new System.Windows.Forms.Label();
      this.ttEditor = new System.Windows.Forms.ToolTip(this.components);
      ((System.ComponentModel.ISupportInitialize)(this.sizEditor)).BeginInit();
      this.sizEditor.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.fgDest)).BeginInit();
      this.toolStrip1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.fgSource)).BeginInit();
      this.SuspendLayout();
      // 
      // sizEditor
      // 
      this.sizEditor.Controls.Add(this.lblItemList);
      this.sizEditor.Controls.Add(this.fgDest);
      this.sizEditor.Controls.Add(this.toolStrip1);
      this.sizEditor.Controls.Add(this.fgSource);
      this.sizEditor.Controls.Add(this.txtFindItem);
      this.sizEditor.Controls.Add(this.lblSearch);
      this.sizEditor.Controls.Add(this.cmdTxms);
      this.sizEditor.Controls.Add(this.lblTxms);
      this.sizEditor.Dock = System.Windows.Forms.DockStyle.Fill;
      this.sizEditor.GridDefinition = resources.GetString("sizEditor.GridDefinition");
      this.sizEditor.Location = new System.Drawing.Point(0, 0);
      this.sizEditor.Name = "sizEditor";
      this.sizEditor.Size = new System.Drawing.Size(581, 412);
      this.sizEditor.TabIndex = 8;
      this.sizEditor.Text = "c1Sizer1";
      this.sizEditor.SplitterMoved += new C1.Win.C1Sizer.C1SizerEventHandler(this.sizEditor_SplitterMoved);
      // 
      // lblItemList
      // 
      this.lblItemList.Location = new System.Drawing.Point(268, 81);
      this.lblItemList.Name = "lblItemList";
      this.lblItemList.Size = new System.Drawing.Size(309, 21);
      this.lblItemList.TabIndex = 11;
      this.lblItemList.Text = "Item List:";
      this.lblItemList.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
      // 
      // fgDest
      // 
      this.fgDest.ColumnInfo = "3,0,0,0,0,85,Columns:";
      this.fgDest.DropMode = C1.Win.C1FlexGrid.DropModeEnum.Manual;
      this.fgDest.ExtendLastCol = true;
      this.fgDest.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.None;
      this.fgDest.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.fgDest.Location = new System.Drawing.Point(268, 106);
      this.fgDest.Name = "fgDest";
      this.fgDest.Rows.DefaultSize = 17;
      this.fgDest.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
      this.fgDest.Size = new System.Drawing.Size(309, 302);
      this.fgDest.StyleInfo = resources.GetString("fgDest.StyleInfo");
      this.fgDest.TabIndex = 10;
      this.fgDest.Tree.Column = 0;
      this.fgDest.Tree.Indent = 16;
      this.fgDest.Tree.Style = C1.Win.C1FlexGrid.TreeStyleFlags.SimpleLeaf;
      this.fgDest.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.System;
      this.fgDest.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.fgDest_AfterEdit);
      this.fgDest.DragDrop += new System.Windows.Forms.DragEventHandler(this.fgDest_DragDrop);
      this.fgDest.DragOver += new System.Windows.Forms.DragEventHandler(this.fgDest_DragOver);
      this.fgDest.KeyDown += new System.Windows.Forms.KeyEventHandler(this.fgDest_KeyDown);
      this.fgDest.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.fgDest_MouseDoubleClick);
      // 
      // toolStrip1
      // 
      this.toolStrip1.Dock = System.Windows.Forms.DockStyle.None;
      this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.butAddItem,
            this.butRemoveItem,
            this.toolStripSeparator2,
            this.butNewItemList,
            this.butOpenItemList,
            this.butSaveItemList,
            this.toolStripSeparator,
            this.butCopyTrasnmitter,
            this.butPasteTransmitter});
      this.toolStrip1.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.VerticalStackWithOverflow;
      this.toolStrip1.Location = new System.Drawing.Point(240, 106);
      this.toolStrip1.Name = "toolStrip1";
      this.toolStrip1.Size = new System.Drawing.Size(24, 132);
      this.toolStrip1.TabIndex = 9;
      this.toolStrip1.Text = "toolStrip1";
      // 
      // butAddItem
      // 
      this.butAddItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.butAddItem.Image = global::TelsaVan.Properties.Resources.NavForward;
      this.butAddItem.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.butAddItem.Name = "butAddItem";
      this.butAddItem.Size = new System.Drawing.Size(22, 20);
      this.butAddItem.ToolTipText = "Adds selected Item(s) to Item List";
      this.butAddItem.Click += new System.EventHandler(this.butAddItem_Click);
      // 
      // butRemoveItem
      // 
      this.butRemoveItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.butRemoveItem.Enabled = false;
      this.butRemoveItem.Image = global::TelsaVan.Properties.Resources.cmd_delete;
      this.butRemoveItem.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.butRemoveItem.Name = "butRemoveItem";
      this.butRemoveItem.Size = new System.Drawing.Size(22, 20);
      this.butRemoveItem.ToolTipText = "Deletes Item(s) from Item List";
      this.butRemoveItem.Click += new System.EventHandler(this.butRemoveItem_Click);
      // 
      // toolStripSeparator2
      // 
      this.toolStripSeparator2.Name = "toolStripSeparator2";
      this.toolStripSeparator2.Size = new System.Drawing.Size(22, 6);
      // 
      // butNewItemList
      // 
      this.butNewItemList.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.butNewItemList.Image = ((System.Drawing.Image)(resources.GetObject("butNewItemList.Image")));
      this.butNewItemList.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.butNewItemList.Name = "butNewItemList";
      this.butNewItemList.Size = new System.Drawing.Size(22, 20);
      this.butNewItemList.ToolTipText = "Creates a new empty Item List";
      this.butNewItemList.Click += new System.EventHandler(this.butNewItemList_Click);
      // 
      // butOpenItemList
      // 
      this.butOpenItemList.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.butOpenItemList.Image = ((System.Drawing.Image)(resources.GetObject("butOpenItemList.Image")));
      this.butOpenItemList.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.butOpenItemList.Name = "butOpenItemList";
      this.butOpenItemList.Size = new System.Drawing.Size(22, 20);
      this.butOpenItemList.ToolTipText = "Opens Item List";
      this.butOpenItemList.Click += new System.EventHandler(this.butOpenItemList_Click);
      // 
      // butSaveItemList
      // 
      this.butSaveItemList.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.butSaveItemList.Enabled = false;
      this.butSaveItemList.Image = ((System.Drawing.Image)(resources.GetObject("butSaveItemList.Image")));
      this.butSaveItemList.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.butSaveItemList.Name = "butSaveItemList";
      this.butSaveItemList.Size = new System.Drawing.Size(22, 20);
      this.butSaveItemList.Text = "&Save";
      this.butSaveItemList.ToolTipText = "Saves Item List";
      this.butSaveItemList.Click += new System.EventHandler(this.butSaveItemList_Click);
      // 
      // toolStripSeparator
      // 
      this.toolStripSeparator.Name = "toolStripSeparator";
      this.toolStripSeparator.Size = new System.Drawing.Size(22, 6);
      this.toolStripSeparator.Visible = false;
      // 
      // butCopyTrasnmitter
      // 
      this.butCopyTrasnmitter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.butCopyTrasnmitter.Enabled = false;
      this.butCopyTrasnmitter.Image = ((System.Drawing.Image)(resources.GetObject("butCopyTrasnmitter.Image")));
      this.butCopyTrasnmitter.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.butCopyTrasnmitter.Name = "butCopyTrasnmitter";
      this.butCopyTrasnmitter.Size = new System.Drawing.Size(22, 20);
      this.butCopyTrasnmitter.Text = "&Copy";
      this.butCopyTrasnmitter.ToolTipText = "Copies Items Added to the selected transmitter";
      this.butCopyTrasnmitter.Visible = false;
      this.butCopyTrasnmitter.Click += new System.EventHandler(this.butCopyTrasnmitter_Click);
      // 
      // butPasteTransmitter
      // 
      this.butPasteTransmitter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.butPasteTransmitter.Enabled = false;
      this.butPasteTransmitter.Image = ((System.Drawing.Image)(resources.GetObject("butPasteTransmitter.Image")));
      this.butPasteTransmitter.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.butPasteTransmitter.Name = "butPasteTransmitter";
      this.butPasteTransmitter.Size = new System.Drawing.Size(22, 20);
      this.butPasteTransmitter.Text = "&Paste";
      this.butPasteTransmitter.ToolTipText = "Pastes copied Items to another trasmitter";
      this.butPasteTransmitter.Visible = false;
      this.butPasteTransmitter.Click += new System.EventHandler(this.butPasteTransmitter_Click);
      // 
      // fgSource
      // 
      this.fgSource.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
      this.fgSource.ColumnInfo = "2,0,0,0,0,85,Columns:";
      this.fgSource.Cursor = System.Windows.Forms.Cursors.Default;
      this.fgSource.DropMode = C1.Win.C1FlexGrid.DropModeEnum.Manual;
      this.fgSource.ExtendLastCol = true;
      this.fgSource.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.None;
      this.fgSource.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.fgSource.Location = new System.Drawing.Point(4, 106);
      this.fgSource.Name = "fgSource";
      this.fgSource.Rows.DefaultSize = 17;
      this.fgSource.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
      this.fgSource.Size = new System.Drawing.Size(232, 302);
      this.fgSource.StyleInfo = resources.GetString("fgSource.StyleInfo");
      this.fgSource.TabIndex = 7;
      this.fgSource.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.System;
      this.fgSource.BeforeMouseDown += new C1.Win.C1FlexGrid.BeforeMouseDownEventHandler(this.fgSource_BeforeMouseDown);
      this.fgSource.DragDrop += new System.Windows.Forms.DragEventHandler(this.fgSource_DragDrop);
      this.fgSource.DragOver += new System.Windows.Forms.DragEventHandler(this.fgSource_DragOver);
      this.fgSource.KeyDown += new System.Windows.Forms.KeyEventHandler(this.fgSource_KeyDown);
      this.fgSource.MouseMove += new System.Windows.Forms.MouseEventHandler(this.fgSource_MouseMove);
      // 
      // txtFindItem
      // 
      this.txtFindItem.Location = new System.Drawing.Point(4, 81);
      this.txtFindItem.Name = "txtFindItem";
      this.txtFindItem.Size = new System.Drawing.Size(232, 20);
      this.txtFindItem.TabIndex = 6;
      this.txtFindItem.TextChanged += new System.EventHandler(this.txtFindItem_TextChanged);
      this.txtFindItem.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtFindItem_KeyDown);
      // 
      // lblSearch
      // 
      this.lblSearch.Location = new System.Drawing.Point(4, 47);
      this.lblSearch.Name = "lblSearch";
      this.lblSearch.Size = new System.Drawing.Size(232, 30);
      this.lblSearch.TabIndex = 5;
      this.lblSearch.Text = "Find Item:";
      this.lblSearch.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
      // 
      // cmdTxms
      // 
      this.cmdTxms.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cmdTxms.FormattingEnabled = true;
      this.cmdTxms.Location = new System.Drawing.Point(4, 23);
      this.cmdTxms.Name = "cmdTxms";
      this.cmdTxms.Size = new System.Drawing.Size(573, 21);
      this.cmdTxms.TabIndex = 4;
      this.cmdTxms.SelectedIndexChanged += new System.EventHandler(this.cmdTxms_SelectedIndexChanged);
      // 
      // lblTxms
      // 
      this.lblTxms.Location = new System.Drawing.Point(4, 4);
      this.lblTxms.Name = "lblTxms";
      this.lblTxms.Size = new System.Drawing.Size(232, 15);
      this.lblTxms.TabIndex = 1;
      this.lblTxms.Text = "Transmitters:";
      // 
      // WSD9ItemListEditor
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.sizEditor);
      this.Name = "WSD9ItemListEditor";
      this.Size = new System.Drawing.Size(581, 412);
      ((System.ComponentModel.ISupportInitialize)(this.sizEditor)).EndInit();
      this.sizEditor.ResumeLayout(false);
      this.sizEditor.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.fgDest)).EndInit();
      this.toolStrip1.ResumeLayout(false);
      this.toolStrip1.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.fgSource)).EndInit();
      this.ResumeLayout(false);
    }

    #endregion

    private C1.Win.C1Sizer.C1Sizer sizEditor;
    private System.Windows.Forms.Label lblTxms;
    private System.Windows.Forms.ComboBox cmdTxms;
    private System.Windows.Forms.Label lblSearch;
    private System.Windows.Forms.TextBox txtFindItem;
    private C1.Win.C1FlexGrid.C1FlexGrid fgSource;
    private System.Windows.Forms.ToolTip ttEditor;
    private System.Windows.Forms.ToolStrip toolStrip1;
    private System.Windows.Forms.ToolStripButton butAddItem;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
    private System.Windows.Forms.ToolStripButton butNewItemList;
    private System.Windows.Forms.ToolStripButton butOpenItemList;
    private System.Windows.Forms.ToolStripButton butSaveItemList;
    private System.Windows.Forms.ToolStripButton butRemoveItem;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator;
    private System.Windows.Forms.ToolStripButton butCopyTrasnmitter;
    private System.Windows.Forms.ToolStripButton butPasteTransmitter;
    private C1.Win.C1FlexGrid.C1FlexGrid fgDest;
    private System.Windows.Forms.Label lblItemList;
  }
}
