namespace BrateTra {
   partial class lsDualGraph {
      private System.ComponentModel.IContainer components = null;

      protected override void Dispose(bool disposing) {
         if (disposing && (components != null)) {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      private void InitializeComponent() {
         this.components = new System.ComponentModel.Container();
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(lsDualGraph));
         this.tmrSampling = new System.Windows.Forms.Timer(this.components);
         this.stsBarMain = new C1.Win.C1Ribbon.C1StatusBar();
         this.lblStatus = new C1.Win.C1Ribbon.RibbonLabel();
         this.pbarUnitConversion = new C1.Win.C1Ribbon.RibbonProgressBar();
         this.rlblTip = new C1.Win.C1Ribbon.RibbonLabel();
         this.rlblSaving = new C1.Win.C1Ribbon.RibbonLabel();
         this.cdockRight = new C1.Win.C1Command.C1CommandDock();
         this.dtabExplorer = new C1.Win.C1Command.C1DockingTab();
         this.dtpageAxes = new C1.Win.C1Command.C1DockingTabPage();
         this.sizerAxes = new C1.Win.C1Sizer.C1Sizer();
         this.ipanAxisXUnit = new C1.Win.C1InputPanel.C1InputPanel();
         this.cmbAxisXUnit = new C1.Win.C1InputPanel.InputComboBox();
         this.fgLegend2 = new C1.Win.C1FlexGrid.C1FlexGrid();
         this.fgLegend1 = new C1.Win.C1FlexGrid.C1FlexGrid();
         this.dtpageStatistics = new C1.Win.C1Command.C1DockingTabPage();
         this.sizerStatistics = new C1.Win.C1Sizer.C1Sizer();
         this.fgStatistics2 = new C1.Win.C1FlexGrid.C1FlexGrid();
         this.cmbYaxes2 = new System.Windows.Forms.ComboBox();
         this.fgStatistics1 = new C1.Win.C1FlexGrid.C1FlexGrid();
         this.cmbYaxes1 = new System.Windows.Forms.ComboBox();
         this.dtpageOptions = new C1.Win.C1Command.C1DockingTabPage();
         this.sizerOptions = new C1.Win.C1Sizer.C1Sizer();
         this.lblGraphNote = new C1.Win.C1Input.C1Label();
         this.lblGraphTitle = new C1.Win.C1Input.C1Label();
         this.txtGraphNote = new System.Windows.Forms.TextBox();
         this.txtGraphTitle = new System.Windows.Forms.TextBox();
         this.lnkItemList = new System.Windows.Forms.LinkLabel();
         this.fgColors = new C1.Win.C1FlexGrid.C1FlexGrid();
         this.dtpageScale = new C1.Win.C1Command.C1DockingTabPage();
         this.asEditor = new lsAxisScale();
         this.sizerGraph = new C1.Win.C1Sizer.C1Sizer();
         this.grdDataView = new C1.Win.C1FlexGrid.C1FlexGrid();
         this.grGraph2 = new lsGraph();
         this.grGraph1 = new lsGraph();
         ((System.ComponentModel.ISupportInitialize)(this.stsBarMain)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.cdockRight)).BeginInit();
         this.cdockRight.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.dtabExplorer)).BeginInit();
         this.dtabExplorer.SuspendLayout();
         this.dtpageAxes.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.sizerAxes)).BeginInit();
         this.sizerAxes.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.ipanAxisXUnit)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.fgLegend2)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.fgLegend1)).BeginInit();
         this.dtpageStatistics.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.sizerStatistics)).BeginInit();
         this.sizerStatistics.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.fgStatistics2)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.fgStatistics1)).BeginInit();
         this.dtpageOptions.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.sizerOptions)).BeginInit();
         this.sizerOptions.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.lblGraphNote)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.lblGraphTitle)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.fgColors)).BeginInit();
         this.dtpageScale.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.sizerGraph)).BeginInit();
         this.sizerGraph.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.grdDataView)).BeginInit();
         this.SuspendLayout();
         // 
         // tmrSampling
         // 
         this.tmrSampling.Interval = 333;
         // 
         // stsBarMain
         // 
         this.stsBarMain.AutoSizeElement = C1.Framework.AutoSizeElement.Width;
         this.stsBarMain.LeftPaneItems.Add(this.lblStatus);
         this.stsBarMain.LeftPaneItems.Add(this.pbarUnitConversion);
         this.stsBarMain.Location = new System.Drawing.Point(0, 483);
         this.stsBarMain.Name = "stsBarMain";
         this.stsBarMain.RightPaneItems.Add(this.rlblTip);
         this.stsBarMain.RightPaneItems.Add(this.rlblSaving);
         this.stsBarMain.RightPaneWidth = 80;
         this.stsBarMain.Size = new System.Drawing.Size(613, 22);
         // 
         // lblStatus
         // 
         this.lblStatus.Name = "lblStatus";
         // 
         // pbarUnitConversion
         // 
         this.pbarUnitConversion.Name = "pbarUnitConversion";
         this.pbarUnitConversion.Visible = false;
         // 
         // rlblTip
         // 
         this.rlblTip.Name = "rlblTip";
         this.rlblTip.SmallImage = ((System.Drawing.Image)(resources.GetObject("rlblTip.SmallImage")));
         this.rlblTip.Text = "Tip";
         // 
         // rlblSaving
         // 
         this.rlblSaving.Name = "rlblSaving";
         this.rlblSaving.SmallImage = ((System.Drawing.Image)(resources.GetObject("rlblSaving.SmallImage")));
         this.rlblSaving.Visible = false;
         // 
         // cdockRight
         // 
         this.cdockRight.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(241)))), ((int)(((byte)(250)))));
         this.cdockRight.Controls.Add(this.dtabExplorer);
         this.cdockRight.Dock = System.Windows.Forms.DockStyle.Right;
         this.cdockRight.DockingStyle = C1.Win.C1Command.DockingStyle.Right;
         this.cdockRight.Id = 3;
         this.cdockRight.Location = new System.Drawing.Point(381, 0);
         this.cdockRight.Margin = new System.Windows.Forms.Padding(0);
         this.cdockRight.Name = "cdockRight";
         this.cdockRight.Size = new System.Drawing.Size(232, 483);
         this.cdockRight.AutoSizeChanged += new System.EventHandler(this.DockingTab_AutoHidingChanged);
         this.cdockRight.SizeChanged += new System.EventHandler(this.DockingTab_SizeChanged);
         // 
         // dtabExplorer
         // 
         this.dtabExplorer.Alignment = System.Windows.Forms.TabAlignment.Bottom;
         this.dtabExplorer.AutoHiding = true;
         this.dtabExplorer.BorderStyle = System.Windows.Forms.BorderStyle.None;
         this.dtabExplorer.CanAutoHide = true;
         this.dtabExplorer.CanMoveTabs = true;
         this.dtabExplorer.Controls.Add(this.dtpageAxes);
         this.dtabExplorer.Controls.Add(this.dtpageStatistics);
         this.dtabExplorer.Controls.Add(this.dtpageOptions);
         this.dtabExplorer.Controls.Add(this.dtpageScale);
         this.dtabExplorer.Location = new System.Drawing.Point(0, 0);
         this.dtabExplorer.Margin = new System.Windows.Forms.Padding(0);
         this.dtabExplorer.Name = "dtabExplorer";
         this.dtabExplorer.ShowCaption = true;
         this.dtabExplorer.Size = new System.Drawing.Size(232, 483);
         this.dtabExplorer.SplitterWidth = 6;
         this.dtabExplorer.TabIndex = 3;
         this.dtabExplorer.TabSizeMode = C1.Win.C1Command.TabSizeModeEnum.Fit;
         this.dtabExplorer.TabsSpacing = 5;
         this.dtabExplorer.TabStyle = C1.Win.C1Command.TabStyleEnum.Office2010;
         this.dtabExplorer.VisualStyle = C1.Win.C1Command.VisualStyle.Office2010Blue;
         this.dtabExplorer.VisualStyleBase = C1.Win.C1Command.VisualStyle.Office2010Blue;
         // 
         // dtpageAxes
         // 
         this.dtpageAxes.CaptionText = "Axes and Legends";
         this.dtpageAxes.CaptionVisible = true;
         this.dtpageAxes.Controls.Add(this.sizerAxes);
         this.dtpageAxes.Location = new System.Drawing.Point(6, 0);
         this.dtpageAxes.Name = "dtpageAxes";
         this.dtpageAxes.Size = new System.Drawing.Size(226, 459);
         this.dtpageAxes.TabIndex = 1;
         this.dtpageAxes.Text = "Axes";
         // 
         // sizerAxes
         // 
         this.sizerAxes.BackColor = System.Drawing.SystemColors.Control;
         this.sizerAxes.Controls.Add(this.ipanAxisXUnit);
         this.sizerAxes.Controls.Add(this.fgLegend2);
         this.sizerAxes.Controls.Add(this.fgLegend1);
         this.sizerAxes.Dock = System.Windows.Forms.DockStyle.Fill;
         this.sizerAxes.GridDefinition = "44.8275862068966:False:False;44.5977011494253:False:False;7.35632183908046:False:True;\t97.3451327433628:False:False;";
         this.sizerAxes.Location = new System.Drawing.Point(0, 24);
         this.sizerAxes.Margin = new System.Windows.Forms.Padding(0);
         this.sizerAxes.Name = "sizerAxes";
         this.sizerAxes.Padding = new System.Windows.Forms.Padding(3);
         this.sizerAxes.Size = new System.Drawing.Size(226, 435);
         this.sizerAxes.TabIndex = 2;
         this.sizerAxes.Text = "c1Sizer1";
         // 
         // ipanAxisXUnit
         // 
         this.ipanAxisXUnit.AutoSizeElement = C1.Framework.AutoSizeElement.Both;
         this.ipanAxisXUnit.Font = new System.Drawing.Font("Segoe UI", 9F);
         this.ipanAxisXUnit.Items.Add(this.cmbAxisXUnit);
         this.ipanAxisXUnit.Location = new System.Drawing.Point(3, 400);
         this.ipanAxisXUnit.Name = "ipanAxisXUnit";
         this.ipanAxisXUnit.Size = new System.Drawing.Size(220, 32);
         this.ipanAxisXUnit.TabIndex = 3;
         this.ipanAxisXUnit.VisualStyle = C1.Win.C1InputPanel.VisualStyle.Office2010Blue;
         // 
         // cmbAxisXUnit
         // 
         this.cmbAxisXUnit.Name = "cmbAxisXUnit";
         this.cmbAxisXUnit.ChangeCommitted += new System.EventHandler(this.cmbAxisXUnit_ChangeCommitted);
         // 
         // fgLegend2
         // 
         this.fgLegend2.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
         this.fgLegend2.AllowMergingFixed = C1.Win.C1FlexGrid.AllowMergingEnum.None;
         this.fgLegend2.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
         this.fgLegend2.AutoClipboard = true;
         this.fgLegend2.ColumnInfo = "5,0,0,0,0,95,Columns:";
         this.fgLegend2.Location = new System.Drawing.Point(3, 202);
         this.fgLegend2.Name = "fgLegend2";
         this.fgLegend2.Rows.Count = 1;
         this.fgLegend2.Rows.DefaultSize = 19;
         this.fgLegend2.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
         this.fgLegend2.Size = new System.Drawing.Size(220, 194);
         this.fgLegend2.TabIndex = 1;
         // 
         // fgLegend1
         // 
         this.fgLegend1.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
         this.fgLegend1.AllowMergingFixed = C1.Win.C1FlexGrid.AllowMergingEnum.None;
         this.fgLegend1.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
         this.fgLegend1.AutoClipboard = true;
         this.fgLegend1.ColumnInfo = "5,0,0,0,0,95,Columns:";
         this.fgLegend1.Location = new System.Drawing.Point(3, 3);
         this.fgLegend1.Name = "fgLegend1";
         this.fgLegend1.Rows.Count = 1;
         this.fgLegend1.Rows.DefaultSize = 19;
         this.fgLegend1.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
         this.fgLegend1.Size = new System.Drawing.Size(220, 195);
         this.fgLegend1.TabIndex = 0;
         // 
         // dtpageStatistics
         // 
         this.dtpageStatistics.CaptionText = "Staistics of selected axis";
         this.dtpageStatistics.CaptionVisible = true;
         this.dtpageStatistics.Controls.Add(this.sizerStatistics);
         this.dtpageStatistics.Location = new System.Drawing.Point(6, 0);
         this.dtpageStatistics.Name = "dtpageStatistics";
         this.dtpageStatistics.Size = new System.Drawing.Size(226, 459);
         this.dtpageStatistics.TabIndex = 2;
         this.dtpageStatistics.Text = "Statistics";
         // 
         // sizerStatistics
         // 
         this.sizerStatistics.BackColor = System.Drawing.SystemColors.Control;
         this.sizerStatistics.Controls.Add(this.fgStatistics2);
         this.sizerStatistics.Controls.Add(this.cmbYaxes2);
         this.sizerStatistics.Controls.Add(this.fgStatistics1);
         this.sizerStatistics.Controls.Add(this.cmbYaxes1);
         this.sizerStatistics.Dock = System.Windows.Forms.DockStyle.Fill;
         this.sizerStatistics.GridDefinition = "4.82758620689655:False:True;42.9885057471264:False:False;4.82758620689655:False:True;43.2183908045977:False:False;\t97.3451327433628:False:False;";
         this.sizerStatistics.Location = new System.Drawing.Point(0, 24);
         this.sizerStatistics.Margin = new System.Windows.Forms.Padding(0);
         this.sizerStatistics.Name = "sizerStatistics";
         this.sizerStatistics.Padding = new System.Windows.Forms.Padding(3);
         this.sizerStatistics.Size = new System.Drawing.Size(226, 435);
         this.sizerStatistics.TabIndex = 2;
         this.sizerStatistics.Text = "c1Sizer1";
         // 
         // fgStatistics2
         // 
         this.fgStatistics2.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
         this.fgStatistics2.AllowEditing = false;
         this.fgStatistics2.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
         this.fgStatistics2.ColumnInfo = "2,0,0,0,0,85,Columns:0{Style:\"DataType:System.Double;TextAlign:RightCenter;\";}\t";
         this.fgStatistics2.ExtendLastCol = true;
         this.fgStatistics2.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.None;
         this.fgStatistics2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
         this.fgStatistics2.Location = new System.Drawing.Point(3, 244);
         this.fgStatistics2.Name = "fgStatistics2";
         this.fgStatistics2.Rows.Count = 6;
         this.fgStatistics2.Rows.DefaultSize = 19;
         this.fgStatistics2.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
         this.fgStatistics2.Size = new System.Drawing.Size(220, 188);
         this.fgStatistics2.StyleInfo = resources.GetString("fgStatistics2.StyleInfo");
         this.fgStatistics2.TabIndex = 4;
         this.fgStatistics2.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.Office2007Blue;
         // 
         // cmbYaxes2
         // 
         this.cmbYaxes2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.cmbYaxes2.FormattingEnabled = true;
         this.cmbYaxes2.Location = new System.Drawing.Point(3, 219);
         this.cmbYaxes2.Name = "cmbYaxes2";
         this.cmbYaxes2.Size = new System.Drawing.Size(220, 21);
         this.cmbYaxes2.TabIndex = 3;
         // 
         // fgStatistics1
         // 
         this.fgStatistics1.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
         this.fgStatistics1.AllowEditing = false;
         this.fgStatistics1.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
         this.fgStatistics1.ColumnInfo = "2,0,0,0,0,85,Columns:0{Style:\"DataType:System.Double;TextAlign:RightCenter;\";}\t";
         this.fgStatistics1.ExtendLastCol = true;
         this.fgStatistics1.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.None;
         this.fgStatistics1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
         this.fgStatistics1.Location = new System.Drawing.Point(3, 28);
         this.fgStatistics1.Name = "fgStatistics1";
         this.fgStatistics1.Rows.Count = 6;
         this.fgStatistics1.Rows.DefaultSize = 19;
         this.fgStatistics1.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
         this.fgStatistics1.Size = new System.Drawing.Size(220, 187);
         this.fgStatistics1.StyleInfo = resources.GetString("fgStatistics1.StyleInfo");
         this.fgStatistics1.TabIndex = 2;
         this.fgStatistics1.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.Office2007Blue;
         // 
         // cmbYaxes1
         // 
         this.cmbYaxes1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.cmbYaxes1.FormattingEnabled = true;
         this.cmbYaxes1.Location = new System.Drawing.Point(3, 3);
         this.cmbYaxes1.Name = "cmbYaxes1";
         this.cmbYaxes1.Size = new System.Drawing.Size(220, 21);
         this.cmbYaxes1.TabIndex = 1;
         // 
         // dtpageOptions
         // 
         this.dtpageOptions.CaptionText = "Graph options";
         this.dtpageOptions.CaptionVisible = true;
         this.dtpageOptions.Controls.Add(this.sizerOptions);
         this.dtpageOptions.Location = new System.Drawing.Point(6, 0);
         this.dtpageOptions.Name = "dtpageOptions";
         this.dtpageOptions.Size = new System.Drawing.Size(226, 459);
         this.dtpageOptions.TabIndex = 3;
         this.dtpageOptions.Text = "Options";
         // 
         // sizerOptions
         // 
         this.sizerOptions.BackColor = System.Drawing.SystemColors.Control;
         this.sizerOptions.Controls.Add(this.lblGraphNote);
         this.sizerOptions.Controls.Add(this.lblGraphTitle);
         this.sizerOptions.Controls.Add(this.txtGraphNote);
         this.sizerOptions.Controls.Add(this.txtGraphTitle);
         this.sizerOptions.Controls.Add(this.lnkItemList);
         this.sizerOptions.Controls.Add(this.fgColors);
         this.sizerOptions.Dock = System.Windows.Forms.DockStyle.Fill;
         this.sizerOptions.GridDefinition = "58.1609195402299:False:False;4.13793103448276:False:True;9.19540229885057:False:True;4.13793103448276:False:True;13.7931034482759:False:True;4.59770114942529:False:True;\t97.3451327433628:False:False;";
         this.sizerOptions.Location = new System.Drawing.Point(0, 24);
         this.sizerOptions.Margin = new System.Windows.Forms.Padding(0);
         this.sizerOptions.Name = "sizerOptions";
         this.sizerOptions.Padding = new System.Windows.Forms.Padding(3);
         this.sizerOptions.Size = new System.Drawing.Size(226, 435);
         this.sizerOptions.TabIndex = 3;
         this.sizerOptions.Text = "c1Sizer1";
         // 
         // lblGraphNote
         // 
         this.lblGraphNote.AutoEllipsis = true;
         this.lblGraphNote.BorderStyle = System.Windows.Forms.BorderStyle.None;
         this.lblGraphNote.ForeColor = System.Drawing.Color.Black;
         this.lblGraphNote.Location = new System.Drawing.Point(3, 326);
         this.lblGraphNote.Name = "lblGraphNote";
         this.lblGraphNote.Size = new System.Drawing.Size(220, 18);
         this.lblGraphNote.TabIndex = 4;
         this.lblGraphNote.Tag = null;
         this.lblGraphNote.Text = "Notes:";
         this.lblGraphNote.TextDetached = true;
         // 
         // lblGraphTitle
         // 
         this.lblGraphTitle.AutoEllipsis = true;
         this.lblGraphTitle.BorderStyle = System.Windows.Forms.BorderStyle.None;
         this.lblGraphTitle.ForeColor = System.Drawing.Color.Black;
         this.lblGraphTitle.Location = new System.Drawing.Point(3, 260);
         this.lblGraphTitle.Name = "lblGraphTitle";
         this.lblGraphTitle.Size = new System.Drawing.Size(220, 18);
         this.lblGraphTitle.TabIndex = 2;
         this.lblGraphTitle.Tag = null;
         this.lblGraphTitle.Text = "Graph Title:";
         this.lblGraphTitle.TextDetached = true;
         // 
         // txtGraphNote
         // 
         this.txtGraphNote.Location = new System.Drawing.Point(3, 348);
         this.txtGraphNote.Multiline = true;
         this.txtGraphNote.Name = "txtGraphNote";
         this.txtGraphNote.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
         this.txtGraphNote.Size = new System.Drawing.Size(220, 60);
         this.txtGraphNote.TabIndex = 5;
         this.txtGraphNote.TextChanged += new System.EventHandler(this.txtGraphNote_TextChanged);
         // 
         // txtGraphTitle
         // 
         this.txtGraphTitle.Location = new System.Drawing.Point(3, 282);
         this.txtGraphTitle.Multiline = true;
         this.txtGraphTitle.Name = "txtGraphTitle";
         this.txtGraphTitle.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
         this.txtGraphTitle.Size = new System.Drawing.Size(220, 40);
         this.txtGraphTitle.TabIndex = 3;
         this.txtGraphTitle.TextChanged += new System.EventHandler(this.txtGraphTitle_TextChanged);
         // 
         // lnkItemList
         // 
         this.lnkItemList.DisabledLinkColor = System.Drawing.Color.Silver;
         this.lnkItemList.Location = new System.Drawing.Point(3, 412);
         this.lnkItemList.Name = "lnkItemList";
         this.lnkItemList.Size = new System.Drawing.Size(220, 20);
         this.lnkItemList.TabIndex = 6;
         this.lnkItemList.TabStop = true;
         this.lnkItemList.Text = "Edit Item List";
         this.lnkItemList.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
         this.lnkItemList.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkItemList_LinkClicked);
         // 
         // fgColors
         // 
         this.fgColors.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
         this.fgColors.AllowEditing = false;
         this.fgColors.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
         this.fgColors.ColumnInfo = "1,0,0,0,0,85,Columns:";
         this.fgColors.ExtendLastCol = true;
         this.fgColors.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.None;
         this.fgColors.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
         this.fgColors.Location = new System.Drawing.Point(3, 3);
         this.fgColors.Name = "fgColors";
         this.fgColors.Rows.Count = 6;
         this.fgColors.Rows.DefaultSize = 19;
         this.fgColors.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
         this.fgColors.Size = new System.Drawing.Size(220, 253);
         this.fgColors.StyleInfo = resources.GetString("fgColors.StyleInfo");
         this.fgColors.TabIndex = 1;
         this.fgColors.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.Office2007Blue;
         // 
         // dtpageScale
         // 
         this.dtpageScale.BackColor = System.Drawing.SystemColors.Control;
         this.dtpageScale.CaptionVisible = true;
         this.dtpageScale.Controls.Add(this.asEditor);
         this.dtpageScale.Location = new System.Drawing.Point(6, 0);
         this.dtpageScale.Name = "dtpageScale";
         this.dtpageScale.Padding = new System.Windows.Forms.Padding(3);
         this.dtpageScale.Size = new System.Drawing.Size(226, 459);
         this.dtpageScale.TabIndex = 4;
         this.dtpageScale.Text = "Scale";
         // 
         // asEditor
         // 
         this.asEditor.Dock = System.Windows.Forms.DockStyle.Fill;
         this.asEditor.Location = new System.Drawing.Point(3, 27);
         this.asEditor.Name = "asEditor";
         this.asEditor.Padding = new System.Windows.Forms.Padding(2);
         this.asEditor.Size = new System.Drawing.Size(220, 429);
         this.asEditor.TabIndex = 0;
         this.asEditor.VisualStyle = C1.Win.C1Ribbon.VisualStyle.Office2010Blue;
         // 
         // sizerGraph
         // 
         this.sizerGraph.Controls.Add(this.grdDataView);
         this.sizerGraph.Controls.Add(this.grGraph2);
         this.sizerGraph.Controls.Add(this.grGraph1);
         this.sizerGraph.Dock = System.Windows.Forms.DockStyle.Fill;
         this.sizerGraph.GridDefinition = "48.6542443064182:False:False;48.8612836438923:False:False;\t97.9002624671916:False:False;";
         this.sizerGraph.Location = new System.Drawing.Point(0, 0);
         this.sizerGraph.Name = "sizerGraph";
         this.sizerGraph.Size = new System.Drawing.Size(381, 483);
         this.sizerGraph.TabIndex = 7;
         this.sizerGraph.Text = "c1Sizer1";
         // 
         // grdDataView
         // 
         this.grdDataView.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
         this.grdDataView.AllowFiltering = true;
         this.grdDataView.AutoSearch = C1.Win.C1FlexGrid.AutoSearchEnum.FromTop;
         this.grdDataView.ColumnInfo = "10,1,0,0,0,95,Columns:";
         this.grdDataView.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.Solid;
         this.grdDataView.Location = new System.Drawing.Point(4, 4);
         this.grdDataView.Name = "grdDataView";
         this.grdDataView.Rows.DefaultSize = 19;
         this.grdDataView.ShowCursor = true;
         this.grdDataView.Size = new System.Drawing.Size(373, 475);
         this.grdDataView.TabIndex = 2;
         this.grdDataView.Visible = false;
         this.grdDataView.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.grdDataView_AfterEdit);
         // 
         // grGraph2
         // 
         this.grGraph2.BackColor = System.Drawing.Color.Transparent;
         this.grGraph2.cmbYaxes = null;
         this.grGraph2.DockingTab = null;
         this.grGraph2.dtpageAxes = this.dtpageAxes;
         this.grGraph2.dtpageColors = this.dtpageOptions;
         this.grGraph2.dtpageStatistics = this.dtpageStatistics;
         this.grGraph2.fgColors = this.fgColors;
         this.grGraph2.fgLegend = null;
         this.grGraph2.fgStatistics = null;
         this.grGraph2.FormLoad = true;
         this.grGraph2.GraphType = lsGraph.GraphTypeEnum.Primary;
         this.grGraph2.ItemList = null;
         this.grGraph2.ItsMe = false;
         this.grGraph2.Location = new System.Drawing.Point(4, 243);
         this.grGraph2.Name = "grGraph2";
         this.grGraph2.ShowDataToolTip = true;
         this.grGraph2.Size = new System.Drawing.Size(373, 236);
         this.grGraph2.StatDecimals = 4;
         this.grGraph2.TabIndex = 1;
         this.grGraph2.Transformed = false;
         this.grGraph2.Transforming = false;
         this.grGraph2.txtGraphNote = null;
         this.grGraph2.txtGraphTitle = null;
         this.grGraph2.VisualStyle = C1.Win.C1Ribbon.VisualStyle.Office2010Blue;
         // 
         // grGraph1
         // 
         this.grGraph1.BackColor = System.Drawing.Color.Transparent;
         this.grGraph1.cmbYaxes = null;
         this.grGraph1.DockingTab = null;
         this.grGraph1.dtpageAxes = null;
         this.grGraph1.dtpageColors = null;
         this.grGraph1.dtpageStatistics = null;
         this.grGraph1.fgColors = null;
         this.grGraph1.fgLegend = null;
         this.grGraph1.fgStatistics = null;
         this.grGraph1.FormLoad = true;
         this.grGraph1.GraphType = lsGraph.GraphTypeEnum.Primary;
         this.grGraph1.ItemList = null;
         this.grGraph1.ItsMe = false;
         this.grGraph1.Location = new System.Drawing.Point(4, 4);
         this.grGraph1.Name = "grGraph1";
         this.grGraph1.ShowDataToolTip = true;
         this.grGraph1.Size = new System.Drawing.Size(373, 235);
         this.grGraph1.StatDecimals = 4;
         this.grGraph1.TabIndex = 0;
         this.grGraph1.Transformed = false;
         this.grGraph1.Transforming = false;
         this.grGraph1.txtGraphNote = null;
         this.grGraph1.txtGraphTitle = null;
         this.grGraph1.VisualStyle = C1.Win.C1Ribbon.VisualStyle.Office2010Blue;
         // 
         // lsDualGraph
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.Controls.Add(this.sizerGraph);
         this.Controls.Add(this.cdockRight);
         this.Controls.Add(this.stsBarMain);
         this.Name = "lsDualGraph";
         this.Size = new System.Drawing.Size(613, 505);
         this.Load += new System.EventHandler(this.DualGraph_Load);
         ((System.ComponentModel.ISupportInitialize)(this.stsBarMain)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.cdockRight)).EndInit();
         this.cdockRight.ResumeLayout(false);
         ((System.ComponentModel.ISupportInitialize)(this.dtabExplorer)).EndInit();
         this.dtabExplorer.ResumeLayout(false);
         this.dtpageAxes.ResumeLayout(false);
         ((System.ComponentModel.ISupportInitialize)(this.sizerAxes)).EndInit();
         this.sizerAxes.ResumeLayout(false);
         ((System.ComponentModel.ISupportInitialize)(this.ipanAxisXUnit)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.fgLegend2)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.fgLegend1)).EndInit();
         this.dtpageStatistics.ResumeLayout(false);
         ((System.ComponentModel.ISupportInitialize)(this.sizerStatistics)).EndInit();
         this.sizerStatistics.ResumeLayout(false);
         ((System.ComponentModel.ISupportInitialize)(this.fgStatistics2)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.fgStatistics1)).EndInit();
         this.dtpageOptions.ResumeLayout(false);
         ((System.ComponentModel.ISupportInitialize)(this.sizerOptions)).EndInit();
         this.sizerOptions.ResumeLayout(false);
         this.sizerOptions.PerformLayout();
         ((System.ComponentModel.ISupportInitialize)(this.lblGraphNote)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.lblGraphTitle)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.fgColors)).EndInit();
         this.dtpageScale.ResumeLayout(false);
         ((System.ComponentModel.ISupportInitialize)(this.sizerGraph)).EndInit();
         this.sizerGraph.ResumeLayout(false);
         ((System.ComponentModel.ISupportInitialize)(this.grdDataView)).EndInit();
         this.ResumeLayout(false);
         this.PerformLayout();
      }

      private System.Windows.Forms.Timer tmrSampling;
      private C1.Win.C1Ribbon.C1StatusBar stsBarMain;
      private C1.Win.C1Ribbon.RibbonLabel lblStatus;
      private C1.Win.C1Command.C1CommandDock cdockRight;
      private C1.Win.C1Command.C1DockingTab dtabExplorer;
      private C1.Win.C1Command.C1DockingTabPage dtpageAxes;
      private C1.Win.C1Command.C1DockingTabPage dtpageStatistics;
      private C1.Win.C1Command.C1DockingTabPage dtpageOptions;
      private C1.Win.C1FlexGrid.C1FlexGrid fgColors;
      private C1.Win.C1Sizer.C1Sizer sizerGraph;
      private lsGraph grGraph2;
      private lsGraph grGraph1;
      private C1.Win.C1Sizer.C1Sizer sizerAxes;
      private C1.Win.C1Sizer.C1Sizer sizerStatistics;
      private System.Windows.Forms.ComboBox cmbYaxes2;
      private C1.Win.C1FlexGrid.C1FlexGrid fgStatistics1;
      private System.Windows.Forms.ComboBox cmbYaxes1;
      private C1.Win.C1FlexGrid.C1FlexGrid fgStatistics2;
      private C1.Win.C1Ribbon.RibbonLabel rlblTip;
      private C1.Win.C1Sizer.C1Sizer sizerOptions;
      private System.Windows.Forms.LinkLabel lnkItemList;
      private System.Windows.Forms.TextBox txtGraphNote;
      private System.Windows.Forms.TextBox txtGraphTitle;
      private C1.Win.C1Input.C1Label lblGraphNote;
      private C1.Win.C1Input.C1Label lblGraphTitle;
      private C1.Win.C1Command.C1DockingTabPage dtpageScale;
      private lsAxisScale asEditor;
      private C1.Win.C1Ribbon.RibbonLabel rlblSaving;
      private C1.Win.C1FlexGrid.C1FlexGrid grdDataView;
      private C1.Win.C1FlexGrid.C1FlexGrid fgLegend2;
      private C1.Win.C1FlexGrid.C1FlexGrid fgLegend1;
      private C1.Win.C1InputPanel.C1InputPanel ipanAxisXUnit;
      private C1.Win.C1Ribbon.RibbonProgressBar pbarUnitConversion;
      private C1.Win.C1InputPanel.InputComboBox cmbAxisXUnit;
   }
}
