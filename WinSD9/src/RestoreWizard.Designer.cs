namespace WinSD9
{
  partial class RestoreWizard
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RestoreWizard));
      this.wizRestore = new WSD9Wizard.Wizard();
      this.wpgStart = new WSD9Wizard.WizardPage();
      this.butOpenBackup = new System.Windows.Forms.Button();
      this.butRestoreNow = new System.Windows.Forms.Button();
      this.rgpStart = new System.Windows.Forms.GroupBox();
      this.cmdRestoreType = new System.Windows.Forms.ComboBox();
      this.lblRestoreType = new System.Windows.Forms.Label();
      this.lblTimeUnit = new System.Windows.Forms.Label();
      this.nudWaitTime = new System.Windows.Forms.NumericUpDown();
      this.lblTimeout = new System.Windows.Forms.Label();
      this.txtBackupFolder = new System.Windows.Forms.TextBox();
      this.lblFolder = new System.Windows.Forms.Label();
      this.txtBackupFileName = new System.Windows.Forms.TextBox();
      this.lblFileName = new System.Windows.Forms.Label();
      this.txtNote = new System.Windows.Forms.TextBox();
      this.lblNote = new System.Windows.Forms.Label();
      this.txtTitle = new System.Windows.Forms.TextBox();
      this.lblTitle = new System.Windows.Forms.Label();
      this.wizHeaderStart = new WSD9Wizard.WizardHeader();
      this.wpgRestore = new WSD9Wizard.WizardPage();
      this.panRestore = new System.Windows.Forms.Panel();
      this.pgbRestore = new System.Windows.Forms.ProgressBar();
      this.fgDest = new C1.Win.C1FlexGrid.C1FlexGrid();
      this.tspDest = new System.Windows.Forms.ToolStrip();
      this.butStart = new System.Windows.Forms.ToolStripButton();
      this.butPause = new System.Windows.Forms.ToolStripButton();
      this.butStop = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      this.butPrint = new System.Windows.Forms.ToolStripButton();
      this.wizHeaderRestore = new WSD9Wizard.WizardHeader();
      this.wpgEdit = new WSD9Wizard.WizardPage();
      this.wizHeaderEdit = new WSD9Wizard.WizardHeader();
      this.panSource = new System.Windows.Forms.Panel();
      this.fgSource = new C1.Win.C1FlexGrid.C1FlexGrid();
      this.tspSource = new System.Windows.Forms.ToolStrip();
      this.butSrcSelectAll = new System.Windows.Forms.ToolStripButton();
      this.butSrcClearAll = new System.Windows.Forms.ToolStripButton();
      this.tmrRestore = new System.Windows.Forms.Timer(this.components);
      this.ttbutOpenBackup = new System.Windows.Forms.ToolTip(this.components);
      this.ttbutRestoreNow = new System.Windows.Forms.ToolTip(this.components);
      this.ttbutBackupFolder = new System.Windows.Forms.ToolTip(this.components);
      this.wizRestore.SuspendLayout();
      this.wpgStart.SuspendLayout();
      this.rgpStart.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.nudWaitTime)).BeginInit();
      this.wpgRestore.SuspendLayout();
      this.panRestore.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.fgDest)).BeginInit();
      this.tspDest.SuspendLayout();
      this.wpgEdit.SuspendLayout();
      this.panSource.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.fgSource)).BeginInit();
      this.tspSource.SuspendLayout();
      this.SuspendLayout();
      // 
      // wizRestore
      // 
      this.wizRestore.Controls.Add(this.wpgStart);
      this.wizRestore.Controls.Add(this.wpgEdit);
      this.wizRestore.Controls.Add(this.wpgRestore);
      this.wizRestore.Dock = System.Windows.Forms.DockStyle.Fill;
      this.wizRestore.Location = new System.Drawing.Point(0, 0);
      this.wizRestore.Name = "wizRestore";
      this.wizRestore.PageIndex = 0;
      this.wizRestore.Pages.AddRange(new WSD9Wizard.WizardPage[] {
            this.wpgStart,
            this.wpgEdit,
            this.wpgRestore});
      this.wizRestore.Size = new System.Drawing.Size(556, 480);
      this.wizRestore.TabIndex = 0;
      this.wizRestore.WizardActivePageChanged += new WSD9Wizard.PageEventHandler(this.wizRestore_WizardActivePageChanged);
      this.wizRestore.WizardFinished += new System.ComponentModel.CancelEventHandler(this.wizRestore_WizardFinished);
      this.wizRestore.WizardCancelled += new System.ComponentModel.CancelEventHandler(this.wizRestore_WizardCancelled);
      // 
      // wpgStart
      // 
      this.wpgStart.Controls.Add(this.butOpenBackup);
      this.wpgStart.Controls.Add(this.butRestoreNow);
      this.wpgStart.Controls.Add(this.rgpStart);
      this.wpgStart.Controls.Add(this.wizHeaderStart);
      this.wpgStart.Dock = System.Windows.Forms.DockStyle.Fill;
      this.wpgStart.FinishPage = false;
      this.wpgStart.Location = new System.Drawing.Point(0, 0);
      this.wpgStart.Name = "wpgStart";
      this.wpgStart.Size = new System.Drawing.Size(556, 432);
      this.wpgStart.TabIndex = 2;
      // 
      // butOpenBackup
      // 
      this.butOpenBackup.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.butOpenBackup.Image = global::WinSD9.Properties.Resources.Open32x32;
      this.butOpenBackup.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
      this.butOpenBackup.Location = new System.Drawing.Point(364, 167);
      this.butOpenBackup.Name = "butOpenBackup";
      this.butOpenBackup.Size = new System.Drawing.Size(180, 60);
      this.butOpenBackup.TabIndex = 6;
      this.butOpenBackup.Text = "Open Backup";
      this.butOpenBackup.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
      this.butOpenBackup.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
      this.butOpenBackup.UseVisualStyleBackColor = true;
      this.butOpenBackup.Click += new System.EventHandler(this.butOpenBackup_Click);
      // 
      // butRestoreNow
      // 
      this.butRestoreNow.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.butRestoreNow.Image = global::WinSD9.Properties.Resources.Restore32x32;
      this.butRestoreNow.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
      this.butRestoreNow.Location = new System.Drawing.Point(364, 101);
      this.butRestoreNow.Name = "butRestoreNow";
      this.butRestoreNow.Size = new System.Drawing.Size(180, 60);
      this.butRestoreNow.TabIndex = 5;
      this.butRestoreNow.Text = "Restore Now";
      this.butRestoreNow.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
      this.butRestoreNow.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
      this.butRestoreNow.UseVisualStyleBackColor = true;
      this.butRestoreNow.Click += new System.EventHandler(this.butRestoreNow_Click);
      // 
      // rgpStart
      // 
      this.rgpStart.Controls.Add(this.cmdRestoreType);
      this.rgpStart.Controls.Add(this.lblRestoreType);
      this.rgpStart.Controls.Add(this.lblTimeUnit);
      this.rgpStart.Controls.Add(this.nudWaitTime);
      this.rgpStart.Controls.Add(this.lblTimeout);
      this.rgpStart.Controls.Add(this.txtBackupFolder);
      this.rgpStart.Controls.Add(this.lblFolder);
      this.rgpStart.Controls.Add(this.txtBackupFileName);
      this.rgpStart.Controls.Add(this.lblFileName);
      this.rgpStart.Controls.Add(this.txtNote);
      this.rgpStart.Controls.Add(this.lblNote);
      this.rgpStart.Controls.Add(this.txtTitle);
      this.rgpStart.Controls.Add(this.lblTitle);
      this.rgpStart.Location = new System.Drawing.Point(12, 101);
      this.rgpStart.Name = "rgpStart";
      this.rgpStart.Size = new System.Drawing.Size(347, 325);
      this.rgpStart.TabIndex = 5;
      this.rgpStart.TabStop = false;
      this.rgpStart.Text = "Current Backup Settings";
      // 
      // cmdRestoreType
      // 
      this.cmdRestoreType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cmdRestoreType.FormattingEnabled = true;
      this.cmdRestoreType.Location = new System.Drawing.Point(19, 39);
      this.cmdRestoreType.Name = "cmdRestoreType";
      this.cmdRestoreType.Size = new System.Drawing.Size(283, 21);
      this.cmdRestoreType.TabIndex = 0;
      // 
      // lblRestoreType
      // 
      this.lblRestoreType.AutoSize = true;
      this.lblRestoreType.Location = new System.Drawing.Point(16, 23);
      this.lblRestoreType.Name = "lblRestoreType";
      this.lblRestoreType.Size = new System.Drawing.Size(74, 13);
      this.lblRestoreType.TabIndex = 16;
      this.lblRestoreType.Text = "Backup Type:";
      // 
      // lblTimeUnit
      // 
      this.lblTimeUnit.AutoSize = true;
      this.lblTimeUnit.Location = new System.Drawing.Point(101, 159);
      this.lblTimeUnit.Name = "lblTimeUnit";
      this.lblTimeUnit.Size = new System.Drawing.Size(20, 13);
      this.lblTimeUnit.TabIndex = 14;
      this.lblTimeUnit.Text = "ms";
      // 
      // nudWaitTime
      // 
      this.nudWaitTime.Increment = new decimal(new int[] {
            250,
            0,
            0,
            0});
      this.nudWaitTime.Location = new System.Drawing.Point(19, 157);
      this.nudWaitTime.Maximum = new decimal(new int[] {
            30000,
            0,
            0,
            0});
      this.nudWaitTime.Name = "nudWaitTime";
      this.nudWaitTime.Size = new System.Drawing.Size(76, 20);
      this.nudWaitTime.TabIndex = 2;
      this.nudWaitTime.Value = new decimal(new int[] {
            500,
            0,
            0,
            0});
      // 
      // lblTimeout
      // 
      this.lblTimeout.AutoSize = true;
      this.lblTimeout.Location = new System.Drawing.Point(16, 141);
      this.lblTimeout.Name = "lblTimeout";
      this.lblTimeout.Size = new System.Drawing.Size(51, 13);
      this.lblTimeout.TabIndex = 12;
      this.lblTimeout.Text = "Wait time";
      // 
      // txtBackupFolder
      // 
      this.txtBackupFolder.Location = new System.Drawing.Point(19, 118);
      this.txtBackupFolder.Name = "txtBackupFolder";
      this.txtBackupFolder.ReadOnly = true;
      this.txtBackupFolder.Size = new System.Drawing.Size(283, 20);
      this.txtBackupFolder.TabIndex = 4;
      // 
      // lblFolder
      // 
      this.lblFolder.AutoSize = true;
      this.lblFolder.Location = new System.Drawing.Point(16, 102);
      this.lblFolder.Name = "lblFolder";
      this.lblFolder.Size = new System.Drawing.Size(79, 13);
      this.lblFolder.TabIndex = 6;
      this.lblFolder.Text = "Backup Folder:";
      // 
      // txtBackupFileName
      // 
      this.txtBackupFileName.Location = new System.Drawing.Point(19, 79);
      this.txtBackupFileName.Name = "txtBackupFileName";
      this.txtBackupFileName.ReadOnly = true;
      this.txtBackupFileName.Size = new System.Drawing.Size(283, 20);
      this.txtBackupFileName.TabIndex = 1;
      // 
      // lblFileName
      // 
      this.lblFileName.AutoSize = true;
      this.lblFileName.Location = new System.Drawing.Point(16, 63);
      this.lblFileName.Name = "lblFileName";
      this.lblFileName.Size = new System.Drawing.Size(57, 13);
      this.lblFileName.TabIndex = 4;
      this.lblFileName.Text = "File Name:";
      // 
      // txtNote
      // 
      this.txtNote.Location = new System.Drawing.Point(19, 235);
      this.txtNote.Multiline = true;
      this.txtNote.Name = "txtNote";
      this.txtNote.ScrollBars = System.Windows.Forms.ScrollBars.Horizontal;
      this.txtNote.Size = new System.Drawing.Size(283, 84);
      this.txtNote.TabIndex = 4;
      // 
      // lblNote
      // 
      this.lblNote.AutoSize = true;
      this.lblNote.Location = new System.Drawing.Point(16, 219);
      this.lblNote.Name = "lblNote";
      this.lblNote.Size = new System.Drawing.Size(33, 13);
      this.lblNote.TabIndex = 2;
      this.lblNote.Text = "Note:";
      // 
      // txtTitle
      // 
      this.txtTitle.Location = new System.Drawing.Point(19, 196);
      this.txtTitle.Name = "txtTitle";
      this.txtTitle.Size = new System.Drawing.Size(283, 20);
      this.txtTitle.TabIndex = 3;
      // 
      // lblTitle
      // 
      this.lblTitle.AutoSize = true;
      this.lblTitle.Location = new System.Drawing.Point(16, 180);
      this.lblTitle.Name = "lblTitle";
      this.lblTitle.Size = new System.Drawing.Size(30, 13);
      this.lblTitle.TabIndex = 0;
      this.lblTitle.Text = "Title:";
      // 
      // wizHeaderStart
      // 
      this.wizHeaderStart.DescriptionText = "Description";
      this.wizHeaderStart.Dock = System.Windows.Forms.DockStyle.Top;
      this.wizHeaderStart.Image = ((System.Drawing.Image)(resources.GetObject("wizHeaderStart.Image")));
      this.wizHeaderStart.Location = new System.Drawing.Point(0, 0);
      this.wizHeaderStart.Name = "wizHeaderStart";
      this.wizHeaderStart.Size = new System.Drawing.Size(556, 95);
      this.wizHeaderStart.SpaceImageAndText = ((short)(4));
      this.wizHeaderStart.TabIndex = 4;
      this.wizHeaderStart.TitleText = "Title";
      // 
      // wpgRestore
      // 
      this.wpgRestore.Controls.Add(this.panRestore);
      this.wpgRestore.Controls.Add(this.wizHeaderRestore);
      this.wpgRestore.Dock = System.Windows.Forms.DockStyle.Fill;
      this.wpgRestore.FinishPage = false;
      this.wpgRestore.Location = new System.Drawing.Point(0, 0);
      this.wpgRestore.Name = "wpgRestore";
      this.wpgRestore.Size = new System.Drawing.Size(556, 432);
      this.wpgRestore.TabIndex = 4;
      // 
      // panRestore
      // 
      this.panRestore.Controls.Add(this.pgbRestore);
      this.panRestore.Controls.Add(this.fgDest);
      this.panRestore.Controls.Add(this.tspDest);
      this.panRestore.Location = new System.Drawing.Point(12, 101);
      this.panRestore.Name = "panRestore";
      this.panRestore.Size = new System.Drawing.Size(532, 327);
      this.panRestore.TabIndex = 18;
      // 
      // pgbRestore
      // 
      this.pgbRestore.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.pgbRestore.Location = new System.Drawing.Point(0, 309);
      this.pgbRestore.Name = "pgbRestore";
      this.pgbRestore.Size = new System.Drawing.Size(532, 18);
      this.pgbRestore.TabIndex = 2;
      // 
      // fgDest
      // 
      this.fgDest.ColumnInfo = "2,0,0,0,0,85,Columns:1{Style:\"DataType:System.String;TextAlign:LeftCenter;\";}" +
    "\t";
      this.fgDest.Dock = System.Windows.Forms.DockStyle.Top;
      this.fgDest.DropMode = C1.Win.C1FlexGrid.DropModeEnum.Manual;
      this.fgDest.ExtendLastCol = true;
      this.fgDest.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.None;
      this.fgDest.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.fgDest.Location = new System.Drawing.Point(0, 25);
      this.fgDest.Name = "fgDest";
      this.fgDest.Rows.DefaultSize = 17;
      this.fgDest.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
      this.fgDest.Size = new System.Drawing.Size(532, 276);
      this.fgDest.StyleInfo = resources.GetString("fgDest.StyleInfo");
      this.fgDest.TabIndex = 8;
      this.fgDest.Tree.Column = 0;
      this.fgDest.Tree.Indent = 16;
      this.fgDest.Tree.Style = ((C1.Win.C1FlexGrid.TreeStyleFlags)(((C1.Win.C1FlexGrid.TreeStyleFlags.Symbols | C1.Win.C1FlexGrid.TreeStyleFlags.Lines)
                  | C1.Win.C1FlexGrid.TreeStyleFlags.Leaf)));
      this.fgDest.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.System;
      // 
      // tspDest
      // 
      this.tspDest.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.butStart,
            this.butPause,
            this.butStop,
            this.toolStripSeparator1,
            this.butPrint});
      this.tspDest.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
      this.tspDest.Location = new System.Drawing.Point(0, 0);
      this.tspDest.Name = "tspDest";
      this.tspDest.Size = new System.Drawing.Size(532, 25);
      this.tspDest.TabIndex = 13;
      this.tspDest.Text = "toolStrip1";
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
      // butPrint
      // 
      this.butPrint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.butPrint.Enabled = false;
      this.butPrint.Image = ((System.Drawing.Image)(resources.GetObject("butPrint.Image")));
      this.butPrint.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.butPrint.Name = "butPrint";
      this.butPrint.Size = new System.Drawing.Size(23, 22);
      this.butPrint.Click += new System.EventHandler(this.butPrint_Click);
      // 
      // wizHeaderRestore
      // 
      this.wizHeaderRestore.DescriptionText = "Description";
      this.wizHeaderRestore.Dock = System.Windows.Forms.DockStyle.Top;
      this.wizHeaderRestore.Image = ((System.Drawing.Image)(resources.GetObject("wizHeaderRestore.Image")));
      this.wizHeaderRestore.Location = new System.Drawing.Point(0, 0);
      this.wizHeaderRestore.Name = "wizHeaderRestore";
      this.wizHeaderRestore.Size = new System.Drawing.Size(556, 95);
      this.wizHeaderRestore.SpaceImageAndText = ((short)(4));
      this.wizHeaderRestore.TabIndex = 17;
      this.wizHeaderRestore.TitleText = "Title";
      // 
      // wpgEdit
      // 
      this.wpgEdit.Controls.Add(this.wizHeaderEdit);
      this.wpgEdit.Controls.Add(this.panSource);
      this.wpgEdit.Dock = System.Windows.Forms.DockStyle.Fill;
      this.wpgEdit.FinishPage = false;
      this.wpgEdit.Location = new System.Drawing.Point(0, 0);
      this.wpgEdit.Name = "wpgEdit";
      this.wpgEdit.Size = new System.Drawing.Size(556, 432);
      this.wpgEdit.TabIndex = 3;
      // 
      // wizHeaderEdit
      // 
      this.wizHeaderEdit.DescriptionText = "Description";
      this.wizHeaderEdit.Dock = System.Windows.Forms.DockStyle.Top;
      this.wizHeaderEdit.Image = ((System.Drawing.Image)(resources.GetObject("wizHeaderEdit.Image")));
      this.wizHeaderEdit.Location = new System.Drawing.Point(0, 0);
      this.wizHeaderEdit.Name = "wizHeaderEdit";
      this.wizHeaderEdit.Size = new System.Drawing.Size(556, 95);
      this.wizHeaderEdit.SpaceImageAndText = ((short)(4));
      this.wizHeaderEdit.TabIndex = 5;
      this.wizHeaderEdit.TitleText = "Title";
      // 
      // panSource
      // 
      this.panSource.Controls.Add(this.fgSource);
      this.panSource.Controls.Add(this.tspSource);
      this.panSource.Location = new System.Drawing.Point(12, 101);
      this.panSource.Name = "panSource";
      this.panSource.Size = new System.Drawing.Size(532, 328);
      this.panSource.TabIndex = 16;
      // 
      // fgSource
      // 
      this.fgSource.ColumnInfo = resources.GetString("fgSource.ColumnInfo");
      this.fgSource.Dock = System.Windows.Forms.DockStyle.Fill;
      this.fgSource.DropMode = C1.Win.C1FlexGrid.DropModeEnum.Manual;
      this.fgSource.ExtendLastCol = true;
      this.fgSource.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.None;
      this.fgSource.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.fgSource.Location = new System.Drawing.Point(0, 25);
      this.fgSource.Name = "fgSource";
      this.fgSource.Rows.DefaultSize = 17;
      this.fgSource.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
      this.fgSource.Size = new System.Drawing.Size(532, 303);
      this.fgSource.StyleInfo = resources.GetString("fgSource.StyleInfo");
      this.fgSource.TabIndex = 7;
      this.fgSource.Tree.Column = 0;
      this.fgSource.Tree.Indent = 16;
      this.fgSource.Tree.Style = ((C1.Win.C1FlexGrid.TreeStyleFlags)(((C1.Win.C1FlexGrid.TreeStyleFlags.Symbols | C1.Win.C1FlexGrid.TreeStyleFlags.Lines)
                  | C1.Win.C1FlexGrid.TreeStyleFlags.Leaf)));
      this.fgSource.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.System;
      this.fgSource.MouseClick += new System.Windows.Forms.MouseEventHandler(this.fgSource_MouseClick);
      // 
      // tspSource
      // 
      this.tspSource.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.butSrcSelectAll,
            this.butSrcClearAll});
      this.tspSource.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
      this.tspSource.Location = new System.Drawing.Point(0, 0);
      this.tspSource.Name = "tspSource";
      this.tspSource.Size = new System.Drawing.Size(532, 25);
      this.tspSource.TabIndex = 19;
      this.tspSource.Text = "toolStrip2";
      // 
      // butSrcSelectAll
      // 
      this.butSrcSelectAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.butSrcSelectAll.Image = global::WinSD9.Properties.Resources.chkChecked;
      this.butSrcSelectAll.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.butSrcSelectAll.Name = "butSrcSelectAll";
      this.butSrcSelectAll.Size = new System.Drawing.Size(23, 22);
      this.butSrcSelectAll.Click += new System.EventHandler(this.butSrcSelectAll_Click_1);
      // 
      // butSrcClearAll
      // 
      this.butSrcClearAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.butSrcClearAll.Image = global::WinSD9.Properties.Resources.chkUnChecked;
      this.butSrcClearAll.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.butSrcClearAll.Name = "butSrcClearAll";
      this.butSrcClearAll.Size = new System.Drawing.Size(23, 22);
      this.butSrcClearAll.Text = "toolStripButton1";
      this.butSrcClearAll.Click += new System.EventHandler(this.butSrcClearAll_Click);
      // 
      // tmrRestore
      // 
      this.tmrRestore.Interval = 1000;
      this.tmrRestore.Tick += new System.EventHandler(this.tmrRestore_Tick);
      // 
      // RestoreWizard
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(246)))), ((int)(((byte)(246)))));
      this.ClientSize = new System.Drawing.Size(556, 480);
      this.Controls.Add(this.wizRestore);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.KeyPreview = true;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "RestoreWizard";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Restore Wizard";
      this.VisualStyleHolder = C1.Win.C1Ribbon.VisualStyle.Custom;
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.RestoreWizard_FormClosing);
      this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.RestoreWizard_KeyDown);
      this.wizRestore.ResumeLayout(false);
      this.wpgStart.ResumeLayout(false);
      this.rgpStart.ResumeLayout(false);
      this.rgpStart.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.nudWaitTime)).EndInit();
      this.wpgRestore.ResumeLayout(false);
      this.panRestore.ResumeLayout(false);
      this.panRestore.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.fgDest)).EndInit();
      this.tspDest.ResumeLayout(false);
      this.tspDest.PerformLayout();
      this.wpgEdit.ResumeLayout(false);
      this.panSource.ResumeLayout(false);
      this.panSource.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.fgSource)).EndInit();
      this.tspSource.ResumeLayout(false);
      this.tspSource.PerformLayout();
      this.ResumeLayout(false);

    }

    #endregion

    private WSD9Wizard.Wizard wizRestore;
    private WSD9Wizard.WizardPage wpgEdit;
    private WSD9Wizard.WizardPage wpgStart;
    private WSD9Wizard.WizardPage wpgRestore;

    private WSD9Wizard.WizardHeader wizHeaderStart;
    private System.Windows.Forms.GroupBox rgpStart;
    private System.Windows.Forms.Label lblTimeUnit;
    private System.Windows.Forms.NumericUpDown nudWaitTime;
    private System.Windows.Forms.Label lblTimeout; 
    private System.Windows.Forms.TextBox txtBackupFolder;
    private System.Windows.Forms.Label lblFolder;
    private System.Windows.Forms.TextBox txtBackupFileName;
    private System.Windows.Forms.Label lblFileName;
    private System.Windows.Forms.TextBox txtNote;
    private System.Windows.Forms.Label lblNote;
    private System.Windows.Forms.TextBox txtTitle;
    private System.Windows.Forms.Label lblTitle;
    private System.Windows.Forms.Button butOpenBackup;
    private System.Windows.Forms.Button butRestoreNow;

    // Edit page
    private WSD9Wizard.WizardHeader wizHeaderEdit;
    private WSD9Wizard.WizardHeader wizHeaderRestore;

    private System.Windows.Forms.Panel panRestore;
    private System.Windows.Forms.ProgressBar pgbRestore;
    private C1.Win.C1FlexGrid.C1FlexGrid fgDest;
    private System.Windows.Forms.ToolStrip tspDest;
    private System.Windows.Forms.ToolStripButton butPrint;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
    private System.Windows.Forms.ToolStripButton butStart;
    private System.Windows.Forms.ToolStripButton butPause;
    private System.Windows.Forms.ToolStripButton butStop;

    private System.Windows.Forms.Timer tmrRestore;
    private System.Windows.Forms.ToolTip ttbutOpenBackup;
    private System.Windows.Forms.ToolTip ttbutRestoreNow;
    private System.Windows.Forms.ToolTip ttbutBackupFolder;

    private System.Windows.Forms.Panel panSource;
    private System.Windows.Forms.ToolStrip tspSource;
    private System.Windows.Forms.ToolStripButton butSrcSelectAll;
    private System.Windows.Forms.ToolStripButton butSrcClearAll;
    private C1.Win.C1FlexGrid.C1FlexGrid fgSource;
    private System.Windows.Forms.ComboBox cmdRestoreType;
    private System.Windows.Forms.Label lblRestoreType;

  }
}
