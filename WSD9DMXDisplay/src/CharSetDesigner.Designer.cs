namespace WSD9DMXDisplay
{
    partial class CharSetDesigner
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CharSetDesigner));
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.butNew = new System.Windows.Forms.ToolStripButton();
            this.butOpen = new System.Windows.Forms.ToolStripButton();
            this.butSave = new System.Windows.Forms.ToolStripButton();
            this.butSaveAs = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.butCut = new System.Windows.Forms.ToolStripButton();
            this.butCopy = new System.Windows.Forms.ToolStripButton();
            this.butPaste = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.butAddChar = new System.Windows.Forms.ToolStripButton();
            this.butRemoveChar = new System.Windows.Forms.ToolStripButton();
            this.lblTestText = new System.Windows.Forms.ToolStripLabel();
            this.txtTestText = new System.Windows.Forms.ToolStripTextBox();
            this.butRefresh = new System.Windows.Forms.ToolStripButton();
            this.dockToolbar = new C1.Win.C1Command.C1CommandDock();
            this.tabToolbar = new C1.Win.C1Command.C1DockingTab();
            this.pageCharacters = new C1.Win.C1Command.C1DockingTabPage();
            this.fgCharacters = new C1FlexGroup.C1FlexGroup();
            this.sizerEditor = new C1.Win.C1Sizer.C1Sizer();
            this.lblTip = new C1.Win.C1SuperTooltip.C1SuperLabel();
            this.fgEditor = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.dmxPreview = new WSD9DMXDisplay.DMXDisplayBase();
            this.toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dockToolbar)).BeginInit();
            this.dockToolbar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabToolbar)).BeginInit();
            this.tabToolbar.SuspendLayout();
            this.pageCharacters.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fgCharacters)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fgCharacters.Grid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sizerEditor)).BeginInit();
            this.sizerEditor.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fgEditor)).BeginInit();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.butNew,
            this.butOpen,
            this.butSave,
            this.butSaveAs,
            this.toolStripSeparator3,
            this.butCut,
            this.butCopy,
            this.butPaste,
            this.toolStripSeparator,
            this.butAddChar,
            this.butRemoveChar,
            this.lblTestText,
            this.txtTestText,
            this.butRefresh});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(685, 25);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // butNew
            // 
            this.butNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.butNew.Image = ((System.Drawing.Image)(resources.GetObject("butNew.Image")));
            this.butNew.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.butNew.Name = "butNew";
            this.butNew.Size = new System.Drawing.Size(23, 22);
            this.butNew.Text = "&New";
            this.butNew.Visible = false;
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
            // butSaveAs
            // 
            this.butSaveAs.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.butSaveAs.Image = global::WSD9DMXDisplay.Properties.Resources.SaveAs;
            this.butSaveAs.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.butSaveAs.Name = "butSaveAs";
            this.butSaveAs.Size = new System.Drawing.Size(23, 22);
            this.butSaveAs.Text = "Save as...";
            this.butSaveAs.ToolTipText = "Saves character set with a different name";
            this.butSaveAs.Click += new System.EventHandler(this.butSaveAs_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // butCut
            // 
            this.butCut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.butCut.Image = ((System.Drawing.Image)(resources.GetObject("butCut.Image")));
            this.butCut.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.butCut.Name = "butCut";
            this.butCut.Size = new System.Drawing.Size(23, 22);
            this.butCut.Text = "C&ut";
            this.butCut.Visible = false;
            // 
            // butCopy
            // 
            this.butCopy.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.butCopy.Image = ((System.Drawing.Image)(resources.GetObject("butCopy.Image")));
            this.butCopy.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.butCopy.Name = "butCopy";
            this.butCopy.Size = new System.Drawing.Size(23, 22);
            this.butCopy.Text = "&Copy";
            this.butCopy.Click += new System.EventHandler(this.butCopy_Click);
            // 
            // butPaste
            // 
            this.butPaste.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.butPaste.Image = ((System.Drawing.Image)(resources.GetObject("butPaste.Image")));
            this.butPaste.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.butPaste.Name = "butPaste";
            this.butPaste.Size = new System.Drawing.Size(23, 22);
            this.butPaste.Text = "&Paste";
            this.butPaste.Click += new System.EventHandler(this.butPaste_Click);
            // 
            // toolStripSeparator
            // 
            this.toolStripSeparator.Name = "toolStripSeparator";
            this.toolStripSeparator.Size = new System.Drawing.Size(6, 25);
            // 
            // butAddChar
            // 
            this.butAddChar.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.butAddChar.Image = global::WSD9DMXDisplay.Properties.Resources.Add;
            this.butAddChar.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.butAddChar.Name = "butAddChar";
            this.butAddChar.Size = new System.Drawing.Size(23, 22);
            this.butAddChar.Text = "Add";
            this.butAddChar.ToolTipText = "Add new character";
            this.butAddChar.Click += new System.EventHandler(this.butAddChar_Click);
            // 
            // butRemoveChar
            // 
            this.butRemoveChar.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.butRemoveChar.Image = global::WSD9DMXDisplay.Properties.Resources.Delete;
            this.butRemoveChar.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.butRemoveChar.Name = "butRemoveChar";
            this.butRemoveChar.Size = new System.Drawing.Size(23, 22);
            this.butRemoveChar.Text = "Remove";
            this.butRemoveChar.ToolTipText = "Remove character";
            this.butRemoveChar.Click += new System.EventHandler(this.butRemoveChar_Click);
            // 
            // lblTestText
            // 
            this.lblTestText.Name = "lblTestText";
            this.lblTestText.Size = new System.Drawing.Size(53, 22);
            this.lblTestText.Text = "Test text:";
            // 
            // txtTestText
            // 
            this.txtTestText.Name = "txtTestText";
            this.txtTestText.Size = new System.Drawing.Size(100, 25);
            this.txtTestText.TextChanged += new System.EventHandler(this.txtTestText_TextChanged);
            // 
            // butRefresh
            // 
            this.butRefresh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.butRefresh.Image = global::WSD9DMXDisplay.Properties.Resources.RefreshDocViewHS;
            this.butRefresh.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.butRefresh.Name = "butRefresh";
            this.butRefresh.Size = new System.Drawing.Size(23, 22);
            this.butRefresh.Text = "Refresh";
            this.butRefresh.ToolTipText = "Refresh preview";
            this.butRefresh.Click += new System.EventHandler(this.butRefresh_Click);
            // 
            // dockToolbar
            // 
            this.dockToolbar.Controls.Add(this.tabToolbar);
            this.dockToolbar.Dock = System.Windows.Forms.DockStyle.Left;
            this.dockToolbar.Id = 1;
            this.dockToolbar.Location = new System.Drawing.Point(0, 25);
            this.dockToolbar.Name = "dockToolbar";
            this.dockToolbar.Size = new System.Drawing.Size(428, 520);
            // 
            // tabToolbar
            // 
            this.tabToolbar.Alignment = System.Windows.Forms.TabAlignment.Bottom;
            this.tabToolbar.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tabToolbar.CanAutoHide = true;
            this.tabToolbar.CanCloseTabs = true;
            this.tabToolbar.CanMoveTabs = true;
            this.tabToolbar.Controls.Add(this.pageCharacters);
            this.tabToolbar.Location = new System.Drawing.Point(0, 0);
            this.tabToolbar.Name = "tabToolbar";
            this.tabToolbar.ShowCaption = true;
            this.tabToolbar.Size = new System.Drawing.Size(428, 520);
            this.tabToolbar.TabIndex = 0;
            this.tabToolbar.TabSizeMode = C1.Win.C1Command.TabSizeModeEnum.Fit;
            this.tabToolbar.TabsSpacing = 5;
            this.tabToolbar.TabStyle = C1.Win.C1Command.TabStyleEnum.Office2007;
            this.tabToolbar.VisualStyle = C1.Win.C1Command.VisualStyle.Office2010Blue;
            this.tabToolbar.VisualStyleBase = C1.Win.C1Command.VisualStyle.Office2010Blue;
            // 
            // pageCharacters
            // 
            this.pageCharacters.CaptionText = "?";
            this.pageCharacters.CaptionVisible = true;
            this.pageCharacters.Controls.Add(this.fgCharacters);
            this.pageCharacters.Location = new System.Drawing.Point(0, 0);
            this.pageCharacters.Name = "pageCharacters";
            this.pageCharacters.Size = new System.Drawing.Size(425, 496);
            this.pageCharacters.TabIndex = 0;
            this.pageCharacters.Text = "Characters";
            // 
            // fgCharacters
            // 
            this.fgCharacters.BackColor = System.Drawing.SystemColors.ControlDark;
            this.fgCharacters.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.fgCharacters.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fgCharacters.FilterRow = true;
            this.fgCharacters.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            // 
            // fgCharacters.Grid
            // 
            this.fgCharacters.Grid.AllowMerging = C1.Win.C1FlexGrid.AllowMergingEnum.FixedOnly;
            this.fgCharacters.Grid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.None;
            this.fgCharacters.Grid.ColumnInfo = "10,1,0,0,0,85,Columns:0{Width:17;}\t";
            this.fgCharacters.Grid.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.fgCharacters.Grid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.fgCharacters.Grid.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.fgCharacters.Grid.Location = new System.Drawing.Point(0, 0);
            this.fgCharacters.Grid.Name = "";
            this.fgCharacters.Grid.Rows.DefaultSize = 17;
            this.fgCharacters.Grid.Rows.Fixed = 2;
            this.fgCharacters.Grid.ShowCursor = true;
            this.fgCharacters.Grid.Size = new System.Drawing.Size(421, 472);
            this.fgCharacters.Grid.StyleInfo = resources.GetString("fgCharacters.Grid.StyleInfo");
            this.fgCharacters.Grid.TabIndex = 1;
            this.fgCharacters.Grid.Tree.Style = C1.Win.C1FlexGrid.TreeStyleFlags.Symbols;
            this.fgCharacters.Grid.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.Office2007Blue;
            this.fgCharacters.Grid.RowColChange += new System.EventHandler(this.fgCharacters_Grid_RowColChange);
            this.fgCharacters.Grid.BeforeEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.fgCharacters_Grid_BeforeEdit);
            this.fgCharacters.Grid.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.fgCharacters_Grid_AfterEdit);
            this.fgCharacters.Grid.MouseClick += new System.Windows.Forms.MouseEventHandler(this.fgCharacters_MouseClick);
            this.fgCharacters.GroupMessage = "";
            this.fgCharacters.Image = null;
            this.fgCharacters.Location = new System.Drawing.Point(0, 20);
            this.fgCharacters.Name = "fgCharacters";
            this.fgCharacters.ShowGroups = false;
            this.fgCharacters.Size = new System.Drawing.Size(425, 476);
            this.fgCharacters.TabIndex = 0;
            this.fgCharacters.TabStop = false;
            // 
            // sizerEditor
            // 
            this.sizerEditor.Controls.Add(this.lblTip);
            this.sizerEditor.Controls.Add(this.fgEditor);
            this.sizerEditor.Controls.Add(this.dmxPreview);
            this.sizerEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sizerEditor.GridDefinition = "11.5384615384615:False:True;76.1538461538462:False:False;9.23076923076923:False:True;\t96.8871595330739:False:False;";
            this.sizerEditor.Location = new System.Drawing.Point(428, 25);
            this.sizerEditor.Name = "sizerEditor";
            this.sizerEditor.Size = new System.Drawing.Size(257, 520);
            this.sizerEditor.TabIndex = 5;
            this.sizerEditor.Text = "c1Sizer1";
            // 
            // lblTip
            // 
            this.lblTip.Location = new System.Drawing.Point(4, 468);
            this.lblTip.Name = "lblTip";
            this.lblTip.Size = new System.Drawing.Size(249, 48);
            this.lblTip.TabIndex = 2;
            this.lblTip.Text = "?";
            this.lblTip.UseMnemonic = true;
            // 
            // fgEditor
            // 
            this.fgEditor.ColumnInfo = "8,1,0,0,0,85,Columns:0{Width:20;}\t1{Width:20;}\t2{Width:20;}\t3{Width:20;}\t4{Width:20;}\t5{Width:20;}\t6{Width:20;}\t7{Width:20;}\t";
            this.fgEditor.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.fgEditor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.fgEditor.Location = new System.Drawing.Point(4, 68);
            this.fgEditor.Name = "fgEditor";
            this.fgEditor.Rows.Count = 14;
            this.fgEditor.Rows.DefaultSize = 17;
            this.fgEditor.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Cell;
            this.fgEditor.Size = new System.Drawing.Size(249, 396);
            this.fgEditor.TabIndex = 1;
            this.fgEditor.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.Office2007Blue;
            this.fgEditor.OwnerDrawCell += new C1.Win.C1FlexGrid.OwnerDrawCellEventHandler(this.fgEditor_OwnerDrawCell);
            this.fgEditor.MouseClick += new System.Windows.Forms.MouseEventHandler(this.fgEditor_MouseClick);
            this.fgEditor.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.fgEditor_MouseDoubleClick);
            // 
            // dmxPreview
            // 
            this.dmxPreview.BackColor = System.Drawing.Color.Black;
            this.dmxPreview.CharacterCount = 20;
            this.dmxPreview.CursorPosition = 255;
            this.dmxPreview.DisplayColor = WSD9DMXDisplay.DMXDisplayBase.DisplayColorEnum.Red;
            this.dmxPreview.ErrorByte = 0;
            this.dmxPreview.FileName = null;
            this.dmxPreview.Location = new System.Drawing.Point(4, 4);
            this.dmxPreview.Name = "dmxPreview";
            this.dmxPreview.PixelInactiveColor = System.Drawing.SystemColors.ControlDarkDark;
            this.dmxPreview.PixelsProCharX = 5;
            this.dmxPreview.PixelsProCharY = 7;
            this.dmxPreview.PixelsSize = 0;
            this.dmxPreview.RowCount = 4;
            this.dmxPreview.RowIndex = 3;
            this.dmxPreview.Size = new System.Drawing.Size(249, 60);
            this.dmxPreview.StatusByte = 0;
            this.dmxPreview.TabIndex = 0;
            this.dmxPreview.TextAlign = WSD9DMXDisplay.DMXDisplayBase.TextAlignEnum.MiddleCenter;
            // 
            // CharSetDesigner
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(246)))), ((int)(((byte)(246)))));
            this.ClientSize = new System.Drawing.Size(685, 545);
            this.Controls.Add(this.sizerEditor);
            this.Controls.Add(this.dockToolbar);
            this.Controls.Add(this.toolStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Name = "CharSetDesigner";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "DMX Character Set Editor";
            this.VisualStyleHolder = C1.Win.C1Ribbon.VisualStyle.Custom;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CharSetDesigner_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.CharSetDesigner_FormClosed);
            this.Load += new System.EventHandler(this.CharSetDesigner_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CharSetDesigner_KeyDown);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dockToolbar)).EndInit();
            this.dockToolbar.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tabToolbar)).EndInit();
            this.tabToolbar.ResumeLayout(false);
            this.pageCharacters.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.fgCharacters.Grid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fgCharacters)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sizerEditor)).EndInit();
            this.sizerEditor.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.fgEditor)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton butNew;
        private System.Windows.Forms.ToolStripButton butOpen;
        private System.Windows.Forms.ToolStripButton butSave;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator;
        private C1.Win.C1Command.C1CommandDock dockToolbar;
        private C1.Win.C1Command.C1DockingTab tabToolbar;
        private C1.Win.C1Command.C1DockingTabPage pageCharacters;
        private C1FlexGroup.C1FlexGroup fgCharacters;
        private C1.Win.C1Sizer.C1Sizer sizerEditor;
        private C1.Win.C1FlexGrid.C1FlexGrid fgEditor;
        private DMXDisplayBase dmxPreview;
        private System.Windows.Forms.ToolStripButton butRemoveChar;
        private C1.Win.C1SuperTooltip.C1SuperLabel lblTip;
        private System.Windows.Forms.ToolStripLabel lblTestText;
        private System.Windows.Forms.ToolStripTextBox txtTestText;
        private System.Windows.Forms.ToolStripButton butRefresh;
        private System.Windows.Forms.ToolStripButton butSaveAs;
        private System.Windows.Forms.ToolStripButton butAddChar;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton butCut;
        private System.Windows.Forms.ToolStripButton butCopy;
        private System.Windows.Forms.ToolStripButton butPaste;
    }
}
