using System.Windows.Forms;
using C1.Win.C1Command;
using C1.Win.C1FlexGrid;
using C1.Win.C1Ribbon;
using C1.Win.C1Input;
using C1.Win.C1InputPanel;
using System.Drawing;

namespace WSD9ConfigEditor
{
   public partial class Editor
   {
      #region Windows Form Designer generated code
      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
         this.components = new System.ComponentModel.Container();
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Editor));
         this.imglMisc = new ImageList(this.components);
         this.cxmItems = new ContextMenuStrip(this.components);
         this.miItemsNewItem = new ToolStripMenuItem();
         this.miItemsNewVariable = new ToolStripMenuItem();
         this.miItemsSep = new ToolStripSeparator();
         this.miItemsDelete = new ToolStripMenuItem();
         this.cxmDims = new ContextMenuStrip(this.components);
         this.miDimsNewDims = new ToolStripMenuItem();
         this.miDimsNewUnit = new ToolStripMenuItem();
         this.toolStripSeparator3 = new ToolStripSeparator();
         this.miDimsDelete = new ToolStripMenuItem();
         this.cxmLists = new ContextMenuStrip(this.components);
         this.miListsNewList = new ToolStripMenuItem();
         this.miListsNewElement = new ToolStripMenuItem();
         this.toolStripSeparator4 = new ToolStripSeparator();
         this.miListsDelete = new ToolStripMenuItem();
         this.cxmBauds = new ContextMenuStrip(this.components);
         this.miBaudsNewBaud = new ToolStripMenuItem();
         this.toolStripSeparator6 = new ToolStripSeparator();
         this.miBaudsDelete = new ToolStripMenuItem();
         this.ssStatus = new C1StatusBar();
         this.infoButton = new RibbonButton();
         this.infoLabel = new RibbonLabel();
         this.LanguagesButton = new RibbonSplitButton();
         this.formSizer = new C1.Win.C1Sizer.C1Sizer();
         this.txmDockingTab = new C1DockingTab();
         this.ItemsTabPage = new C1DockingTabPage();
         this.spcItems = new SplitContainer();
         this.twItems = new TreeView();
         this.fgItems = new C1FlexGrid();
         this.dimensionsTabPage = new C1DockingTabPage();
         this.spcDims = new SplitContainer();
         this.twDims = new TreeView();
         this.fgDims = new C1FlexGrid();
         this.listsTabPage = new C1DockingTabPage();
         this.spcLists = new SplitContainer();
         this.twLists = new TreeView();
         this.fgLists = new C1FlexGrid();
         this.baudRatesTabPage = new C1DockingTabPage();
         this.spcBauds = new SplitContainer();
         this.twBauds = new TreeView();
         this.fgBauds = new C1FlexGrid();
         this.xmlViewTabPage = new C1DockingTabPage();
         this.fgXml = new C1FlexGrid();
         this.toolbarInputPanel = new C1InputPanel();
         this.openButton = new InputButton();
         this.saveButton = new InputButton();
         this.fileSeparator = new InputSeparator();
         this.findLabel = new InputLabel();
         this.findTextBox = new InputTextBox();
         this.findButton = new InputButton();
         this.cxmItems.SuspendLayout();
         this.cxmDims.SuspendLayout();
         this.cxmLists.SuspendLayout();
         this.cxmBauds.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.ssStatus)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.formSizer)).BeginInit();
         this.formSizer.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.txmDockingTab)).BeginInit();
         this.txmDockingTab.SuspendLayout();
         this.ItemsTabPage.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.spcItems)).BeginInit();
         this.spcItems.Panel1.SuspendLayout();
         this.spcItems.Panel2.SuspendLayout();
         this.spcItems.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.fgItems)).BeginInit();
         this.dimensionsTabPage.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.spcDims)).BeginInit();
         this.spcDims.Panel1.SuspendLayout();
         this.spcDims.Panel2.SuspendLayout();
         this.spcDims.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.fgDims)).BeginInit();
         this.listsTabPage.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.spcLists)).BeginInit();
         this.spcLists.Panel1.SuspendLayout();
         this.spcLists.Panel2.SuspendLayout();
         this.spcLists.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.fgLists)).BeginInit();
         this.baudRatesTabPage.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.spcBauds)).BeginInit();
         this.spcBauds.Panel1.SuspendLayout();
         this.spcBauds.Panel2.SuspendLayout();
         this.spcBauds.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.fgBauds)).BeginInit();
         this.xmlViewTabPage.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.fgXml)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.toolbarInputPanel)).BeginInit();
         this.SuspendLayout();
         // 
         // imglMisc
         // 
         this.imglMisc.ImageStream = ((ImageListStreamer)(resources.GetObject("imglMisc.ImageStream")));
         this.imglMisc.TransparentColor = System.Drawing.Color.Transparent;
         this.imglMisc.Images.SetKeyName(0, "openFolder.png");
         this.imglMisc.Images.SetKeyName(1, "closedFolder.png");
         this.imglMisc.Images.SetKeyName(2, "property.png");
         this.imglMisc.Images.SetKeyName(3, "warning.png");
         this.imglMisc.Images.SetKeyName(4, "changedOpenFolder.png");
         this.imglMisc.Images.SetKeyName(5, "changedClosedFolder.png");
         this.imglMisc.Images.SetKeyName(6, "changedProperty.png");
         // 
         // cxmItems
         // 
         this.cxmItems.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miItemsNewItem,
            this.miItemsNewVariable,
            this.miItemsSep,
            this.miItemsDelete});
         this.cxmItems.Name = "cxmItems";
         this.cxmItems.Size = new System.Drawing.Size(166, 76);
         // 
         // miItemsNewItem
         // 
         this.miItemsNewItem.Image = global::WSD9ConfigEditor.Properties.Resources.newItem;
         this.miItemsNewItem.Name = "miItemsNewItem";
         this.miItemsNewItem.Size = new System.Drawing.Size(165, 22);
         this.miItemsNewItem.Text = "Add new item";
         this.miItemsNewItem.Click += new System.EventHandler(this.miItemsNewItem_Click);
         // 
         // miItemsNewVariable
         // 
         this.miItemsNewVariable.Image = global::WSD9ConfigEditor.Properties.Resources.newProperty;
         this.miItemsNewVariable.Name = "miItemsNewVariable";
         this.miItemsNewVariable.Size = new System.Drawing.Size(165, 22);
         this.miItemsNewVariable.Text = "Add new varaible";
         this.miItemsNewVariable.Click += new System.EventHandler(this.miItemsNewVariable_Click);
         // 
         // miItemsSep
         // 
         this.miItemsSep.Name = "miItemsSep";
         this.miItemsSep.Size = new System.Drawing.Size(162, 6);
         // 
         // miItemsDelete
         // 
         this.miItemsDelete.Image = global::WSD9ConfigEditor.Properties.Resources.delete;
         this.miItemsDelete.Name = "miItemsDelete";
         this.miItemsDelete.Size = new System.Drawing.Size(165, 22);
         this.miItemsDelete.Text = "Delete";
         this.miItemsDelete.Click += new System.EventHandler(this.miItemsDelete_Click);
         // 
         // cxmDims
         // 
         this.cxmDims.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miDimsNewDims,
            this.miDimsNewUnit,
            this.toolStripSeparator3,
            this.miDimsDelete});
         this.cxmDims.Name = "cxmDims";
         this.cxmDims.Size = new System.Drawing.Size(181, 76);
         // 
         // miDimsNewDims
         // 
         this.miDimsNewDims.Image = global::WSD9ConfigEditor.Properties.Resources.newItem;
         this.miDimsNewDims.Name = "miDimsNewDims";
         this.miDimsNewDims.Size = new System.Drawing.Size(180, 22);
         this.miDimsNewDims.Text = "Add new dimension";
         this.miDimsNewDims.Click += new System.EventHandler(this.miDimsNewDims_Click);
         // 
         // miDimsNewUnit
         // 
         this.miDimsNewUnit.Image = global::WSD9ConfigEditor.Properties.Resources.newProperty;
         this.miDimsNewUnit.Name = "miDimsNewUnit";
         this.miDimsNewUnit.Size = new System.Drawing.Size(180, 22);
         this.miDimsNewUnit.Text = "Add new unit";
         this.miDimsNewUnit.Click += new System.EventHandler(this.miDimsNewUnit_Click);
         // 
         // toolStripSeparator3
         // 
         this.toolStripSeparator3.Name = "toolStripSeparator3";
         this.toolStripSeparator3.Size = new System.Drawing.Size(177, 6);
         // 
         // miDimsDelete
         // 
         this.miDimsDelete.Image = global::WSD9ConfigEditor.Properties.Resources.delete;
         this.miDimsDelete.Name = "miDimsDelete";
         this.miDimsDelete.Size = new System.Drawing.Size(180, 22);
         this.miDimsDelete.Text = "Delete";
         this.miDimsDelete.Click += new System.EventHandler(this.miDimsDelete_Click);
         // 
         // cxmLists
         // 
         this.cxmLists.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miListsNewList,
            this.miListsNewElement,
            this.toolStripSeparator4,
            this.miListsDelete});
         this.cxmLists.Name = "cxmLists";
         this.cxmLists.Size = new System.Drawing.Size(168, 76);
         // 
         // miListsNewList
         // 
         this.miListsNewList.Image = global::WSD9ConfigEditor.Properties.Resources.newItem;
         this.miListsNewList.Name = "miListsNewList";
         this.miListsNewList.Size = new System.Drawing.Size(167, 22);
         this.miListsNewList.Text = "Add new list";
         this.miListsNewList.Click += new System.EventHandler(this.miListsNewList_Click);
         // 
         // miListsNewElement
         // 
         this.miListsNewElement.Image = global::WSD9ConfigEditor.Properties.Resources.newProperty;
         this.miListsNewElement.Name = "miListsNewElement";
         this.miListsNewElement.Size = new System.Drawing.Size(167, 22);
         this.miListsNewElement.Text = "Add new element";
         this.miListsNewElement.Click += new System.EventHandler(this.miListsNewElement_Click);
         // 
         // toolStripSeparator4
         // 
         this.toolStripSeparator4.Name = "toolStripSeparator4";
         this.toolStripSeparator4.Size = new System.Drawing.Size(164, 6);
         // 
         // miListsDelete
         // 
         this.miListsDelete.Image = global::WSD9ConfigEditor.Properties.Resources.delete;
         this.miListsDelete.Name = "miListsDelete";
         this.miListsDelete.Size = new System.Drawing.Size(167, 22);
         this.miListsDelete.Text = "Delete";
         this.miListsDelete.Click += new System.EventHandler(this.miListsDelete_Click);
         // 
         // cxmBauds
         // 
         this.cxmBauds.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miBaudsNewBaud,
            this.toolStripSeparator6,
            this.miBaudsDelete});
         this.cxmBauds.Name = "cxmLists";
         this.cxmBauds.Size = new System.Drawing.Size(175, 54);
         // 
         // miBaudsNewBaud
         // 
         this.miBaudsNewBaud.Image = global::WSD9ConfigEditor.Properties.Resources.newProperty;
         this.miBaudsNewBaud.Name = "miBaudsNewBaud";
         this.miBaudsNewBaud.Size = new System.Drawing.Size(174, 22);
         this.miBaudsNewBaud.Text = "Add new baud rate";
         this.miBaudsNewBaud.Click += new System.EventHandler(this.miBaudsNewBaud_Click);
         // 
         // toolStripSeparator6
         // 
         this.toolStripSeparator6.Name = "toolStripSeparator6";
         this.toolStripSeparator6.Size = new System.Drawing.Size(171, 6);
         // 
         // miBaudsDelete
         // 
         this.miBaudsDelete.Image = global::WSD9ConfigEditor.Properties.Resources.delete;
         this.miBaudsDelete.Name = "miBaudsDelete";
         this.miBaudsDelete.Size = new System.Drawing.Size(174, 22);
         this.miBaudsDelete.Text = "Delete";
         this.miBaudsDelete.Click += new System.EventHandler(this.miBaudsDelete_Click);
         // 
         // ssStatus
         // 
         this.ssStatus.AutoSizeElement = C1.Framework.AutoSizeElement.Width;
         this.ssStatus.CapturedElement = null;
         this.ssStatus.HandleElementFocus = false;
         this.ssStatus.LeftPaneItems.Add(this.infoButton);
         this.ssStatus.LeftPaneItems.Add(this.infoLabel);
         this.ssStatus.Location = new System.Drawing.Point(0, 395);
         this.ssStatus.Name = "ssStatus";
         this.ssStatus.RightPaneItems.Add(this.LanguagesButton);
         this.ssStatus.Size = new System.Drawing.Size(610, 22);
         // 
         // infoButton
         // 
         this.infoButton.Name = "infoButton";
         this.infoButton.SmallImage = (Image)resources.GetObject("infoButton.SmallImage");
         this.infoButton.Text = "Button";
         this.infoButton.Click += new System.EventHandler(this.tssInfo_Click);
         // 
         // infoLabel
         // 
         this.infoLabel.Name = "infoLabel";
         this.infoLabel.SmallImage = (Image)resources.GetObject("infoLabel.SmallImage");
         this.infoLabel.Text = "Label";
         // 
         // LanguagesButton
         // 
         this.LanguagesButton.Name = "LanguagesButton";
         this.LanguagesButton.SmallImage = global::WSD9ConfigEditor.Properties.Resources.langUS;
         this.LanguagesButton.Text = "English US";
         // 
         // formSizer
         // 
         this.formSizer.Controls.Add(this.txmDockingTab);
         this.formSizer.Controls.Add(this.toolbarInputPanel);
         this.formSizer.Dock = DockStyle.Fill;
         this.formSizer.GridDefinition = "7.59493670886076:False:True;89.3670886075949:False:False;\t98.6885245901639:Fals" +
   "e:False;";
         this.formSizer.Location = new System.Drawing.Point(0, 0);
         this.formSizer.Name = "formSizer";
         this.formSizer.Size = new System.Drawing.Size(610, 395);
         this.formSizer.TabIndex = 9;
         this.formSizer.Text = "c1Sizer1";
         // 
         // txmDockingTab
         // 
         this.txmDockingTab.Controls.Add(this.ItemsTabPage);
         this.txmDockingTab.Controls.Add(this.dimensionsTabPage);
         this.txmDockingTab.Controls.Add(this.listsTabPage);
         this.txmDockingTab.Controls.Add(this.baudRatesTabPage);
         this.txmDockingTab.Controls.Add(this.xmlViewTabPage);
         this.txmDockingTab.Location = new System.Drawing.Point(4, 38);
         this.txmDockingTab.Name = "txmDockingTab";
         this.txmDockingTab.Size = new System.Drawing.Size(602, 353);
         this.txmDockingTab.TabIndex = 1;
         this.txmDockingTab.TabsSpacing = 5;
         this.txmDockingTab.TabStyle = TabStyleEnum.TabbedTheme;
         this.txmDockingTab.VisualStyleBase = C1.Win.C1Command.VisualStyle.Office2007Blue;
         this.txmDockingTab.SelectedIndexChanged += new System.EventHandler(this.txmDockingTab_SelectedIndexChanged);
         // 
         // ItemsTabPage
         // 
         this.ItemsTabPage.Controls.Add(this.spcItems);
         this.ItemsTabPage.Location = new System.Drawing.Point(1, 24);
         this.ItemsTabPage.Name = "ItemsTabPage";
         this.ItemsTabPage.Size = new System.Drawing.Size(600, 328);
         this.ItemsTabPage.TabIndex = 0;
         this.ItemsTabPage.Text = "Items";
         // 
         // spcItems
         // 
         this.spcItems.Dock = DockStyle.Fill;
         this.spcItems.Location = new System.Drawing.Point(0, 0);
         this.spcItems.Name = "spcItems";
         // 
         // spcItems.Panel1
         // 
         this.spcItems.Panel1.Controls.Add(this.twItems);
         // 
         // spcItems.Panel2
         // 
         this.spcItems.Panel2.Controls.Add(this.fgItems);
         this.spcItems.Size = new System.Drawing.Size(600, 328);
         this.spcItems.SplitterDistance = 198;
         this.spcItems.TabIndex = 3;
         // 
         // twItems
         // 
         this.twItems.Dock = DockStyle.Fill;
         this.twItems.HideSelection = false;
         this.twItems.ImageIndex = 0;
         this.twItems.ImageList = this.imglMisc;
         this.twItems.Location = new System.Drawing.Point(0, 0);
         this.twItems.Name = "twItems";
         this.twItems.SelectedImageIndex = 0;
         this.twItems.Size = new System.Drawing.Size(198, 328);
         this.twItems.TabIndex = 0;
         this.twItems.AfterCollapse += new TreeViewEventHandler(this.twItems_AfterCollapse);
         this.twItems.AfterExpand += new TreeViewEventHandler(this.twItems_AfterExpand);
         this.twItems.NodeMouseClick += new TreeNodeMouseClickEventHandler(this.twItems_NodeMouseClick);
         this.twItems.MouseDown += new MouseEventHandler(this.twItems_MouseDown);
         // 
         // fgItems
         // 
         this.fgItems.AllowDragging = AllowDraggingEnum.None;
         this.fgItems.AllowEditing = false;
         this.fgItems.AllowSorting = AllowSortingEnum.None;
         this.fgItems.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Flat;
         this.fgItems.ColumnInfo = "2,0,0,0,0,85,Columns:0{Width:145;Caption:\"Name\";}\t1{Width:214;Caption:\"Value\";}\t";
         this.fgItems.Dock = DockStyle.Fill;
         this.fgItems.EditOptions = ((C1.Win.C1FlexGrid.EditFlags)((((C1.Win.C1FlexGrid.EditFlags.AutoSearch | C1.Win.C1FlexGrid.EditFlags.MultiCheck)
               | C1.Win.C1FlexGrid.EditFlags.UseMnemonic)
               | C1.Win.C1FlexGrid.EditFlags.ExitOnLeftRightKeys)));
         this.fgItems.ExtendLastCol = true;
         this.fgItems.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
         this.fgItems.Location = new System.Drawing.Point(0, 0);
         this.fgItems.Name = "fgItems";
         this.fgItems.Rows.Count = 1;
         this.fgItems.Rows.DefaultSize = 17;
         this.fgItems.SelectionMode = SelectionModeEnum.Row;
         this.fgItems.ShowCursor = true;
         this.fgItems.Size = new System.Drawing.Size(398, 328);
         this.fgItems.StyleInfo = resources.GetString("fgItems.StyleInfo");
         this.fgItems.TabIndex = 1;
         this.fgItems.BeforeEdit += new RowColEventHandler(this.fgItems_BeforeEdit);
         this.fgItems.AfterEdit += new RowColEventHandler(this.fgItems_AfterEdit);
         this.fgItems.DoubleClick += new System.EventHandler(this.fgItems_DoubleClick);
         this.fgItems.KeyDown += new KeyEventHandler(this.fgItems_KeyDown);
         // 
         // dimensionsTabPage
         // 
         this.dimensionsTabPage.Controls.Add(this.spcDims);
         this.dimensionsTabPage.Location = new System.Drawing.Point(1, 24);
         this.dimensionsTabPage.Name = "dimensionsTabPage";
         this.dimensionsTabPage.Size = new System.Drawing.Size(600, 328);
         this.dimensionsTabPage.TabIndex = 1;
         this.dimensionsTabPage.Text = "Dimensions";
         // 
         // spcDims
         // 
         this.spcDims.Dock = DockStyle.Fill;
         this.spcDims.Location = new System.Drawing.Point(0, 0);
         this.spcDims.Name = "spcDims";
         // 
         // spcDims.Panel1
         // 
         this.spcDims.Panel1.Controls.Add(this.twDims);
         // 
         // spcDims.Panel2
         // 
         this.spcDims.Panel2.Controls.Add(this.fgDims);
         this.spcDims.Size = new System.Drawing.Size(600, 328);
         this.spcDims.SplitterDistance = 198;
         this.spcDims.TabIndex = 3;
         // 
         // twDims
         // 
         this.twDims.Dock = DockStyle.Fill;
         this.twDims.HideSelection = false;
         this.twDims.ImageIndex = 0;
         this.twDims.ImageList = this.imglMisc;
         this.twDims.Location = new System.Drawing.Point(0, 0);
         this.twDims.Name = "twDims";
         this.twDims.SelectedImageIndex = 0;
         this.twDims.Size = new System.Drawing.Size(198, 328);
         this.twDims.TabIndex = 0;
         this.twDims.AfterCollapse += new TreeViewEventHandler(this.twDims_AfterCollapse);
         this.twDims.AfterExpand += new TreeViewEventHandler(this.twDims_AfterExpand);
         this.twDims.NodeMouseClick += new TreeNodeMouseClickEventHandler(this.twDims_NodeMouseClick);
         this.twDims.MouseDown += new MouseEventHandler(this.twDims_MouseDown);
         // 
         // fgDims
         // 
         this.fgDims.AllowDragging = AllowDraggingEnum.None;
         this.fgDims.AllowEditing = false;
         this.fgDims.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Flat;
         this.fgDims.ColumnInfo = "2,0,0,0,0,85,Columns:0{Width:145;Caption:\"Name\";}\t1{Width:214;Caption:\"Value\";}\t";
         this.fgDims.Dock = DockStyle.Fill;
         this.fgDims.ExtendLastCol = true;
         this.fgDims.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
         this.fgDims.Location = new System.Drawing.Point(0, 0);
         this.fgDims.Name = "fgDims";
         this.fgDims.Rows.Count = 1;
         this.fgDims.Rows.DefaultSize = 17;
         this.fgDims.SelectionMode = SelectionModeEnum.Row;
         this.fgDims.Size = new System.Drawing.Size(398, 328);
         this.fgDims.StyleInfo = resources.GetString("fgDims.StyleInfo");
         this.fgDims.TabIndex = 1;
         this.fgDims.BeforeEdit += new RowColEventHandler(this.fgDims_BeforeEdit);
         this.fgDims.AfterEdit += new RowColEventHandler(this.fgDims_AfterEdit);
         this.fgDims.DoubleClick += new System.EventHandler(this.fgDims_DoubleClick);
         this.fgDims.KeyDown += new KeyEventHandler(this.fgDims_KeyDown);
         // 
         // listsTabPage
         // 
         this.listsTabPage.Controls.Add(this.spcLists);
         this.listsTabPage.Location = new System.Drawing.Point(1, 24);
         this.listsTabPage.Name = "listsTabPage";
         this.listsTabPage.Size = new System.Drawing.Size(600, 328);
         this.listsTabPage.TabIndex = 2;
         this.listsTabPage.Text = "Lists";
         // 
         // spcLists
         // 
         this.spcLists.Dock = DockStyle.Fill;
         this.spcLists.Location = new System.Drawing.Point(0, 0);
         this.spcLists.Name = "spcLists";
         // 
         // spcLists.Panel1
         // 
         this.spcLists.Panel1.Controls.Add(this.twLists);
         // 
         // spcLists.Panel2
         // 
         this.spcLists.Panel2.Controls.Add(this.fgLists);
         this.spcLists.Size = new System.Drawing.Size(600, 328);
         this.spcLists.SplitterDistance = 198;
         this.spcLists.TabIndex = 3;
         // 
         // twLists
         // 
         this.twLists.Dock = DockStyle.Fill;
         this.twLists.HideSelection = false;
         this.twLists.ImageIndex = 0;
         this.twLists.ImageList = this.imglMisc;
         this.twLists.Location = new System.Drawing.Point(0, 0);
         this.twLists.Name = "twLists";
         this.twLists.SelectedImageIndex = 0;
         this.twLists.Size = new System.Drawing.Size(198, 328);
         this.twLists.TabIndex = 0;
         this.twLists.AfterCollapse += new TreeViewEventHandler(this.twLists_AfterCollapse);
         this.twLists.AfterExpand += new TreeViewEventHandler(this.twLists_AfterExpand);
         this.twLists.NodeMouseClick += new TreeNodeMouseClickEventHandler(this.twLists_NodeMouseClick);
         this.twLists.MouseDown += new MouseEventHandler(this.twLists_MouseDown);
         // 
         // fgLists
         // 
         this.fgLists.AllowDragging = AllowDraggingEnum.None;
         this.fgLists.AllowEditing = false;
         this.fgLists.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Flat;
         this.fgLists.ColumnInfo = "2,0,0,0,0,85,Columns:0{Width:145;Caption:\"Name\";}\t1{Width:214;Caption:\"Value\";}\t";
         this.fgLists.Dock = DockStyle.Fill;
         this.fgLists.ExtendLastCol = true;
         this.fgLists.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
         this.fgLists.Location = new System.Drawing.Point(0, 0);
         this.fgLists.Name = "fgLists";
         this.fgLists.Rows.Count = 1;
         this.fgLists.Rows.DefaultSize = 17;
         this.fgLists.Size = new System.Drawing.Size(398, 328);
         this.fgLists.StyleInfo = resources.GetString("fgLists.StyleInfo");
         this.fgLists.TabIndex = 1;
         this.fgLists.BeforeEdit += new RowColEventHandler(this.fgLists_BeforeEdit);
         this.fgLists.AfterEdit += new RowColEventHandler(this.fgLists_AfterEdit);
         this.fgLists.DoubleClick += new System.EventHandler(this.fgLists_DoubleClick);
         this.fgLists.KeyDown += new KeyEventHandler(this.fgLists_KeyDown);
         // 
         // baudRatesTabPage
         // 
         this.baudRatesTabPage.Controls.Add(this.spcBauds);
         this.baudRatesTabPage.Location = new System.Drawing.Point(1, 24);
         this.baudRatesTabPage.Name = "baudRatesTabPage";
         this.baudRatesTabPage.Size = new System.Drawing.Size(600, 328);
         this.baudRatesTabPage.TabIndex = 3;
         this.baudRatesTabPage.Text = "Baud rates";
         // 
         // spcBauds
         // 
         this.spcBauds.Dock = DockStyle.Fill;
         this.spcBauds.Location = new System.Drawing.Point(0, 0);
         this.spcBauds.Name = "spcBauds";
         // 
         // spcBauds.Panel1
         // 
         this.spcBauds.Panel1.Controls.Add(this.twBauds);
         // 
         // spcBauds.Panel2
         // 
         this.spcBauds.Panel2.Controls.Add(this.fgBauds);
         this.spcBauds.Size = new System.Drawing.Size(600, 328);
         this.spcBauds.SplitterDistance = 198;
         this.spcBauds.TabIndex = 3;
         // 
         // twBauds
         // 
         this.twBauds.Dock = DockStyle.Fill;
         this.twBauds.HideSelection = false;
         this.twBauds.ImageIndex = 0;
         this.twBauds.ImageList = this.imglMisc;
         this.twBauds.Location = new System.Drawing.Point(0, 0);
         this.twBauds.Name = "twBauds";
         this.twBauds.SelectedImageIndex = 0;
         this.twBauds.Size = new System.Drawing.Size(198, 328);
         this.twBauds.TabIndex = 0;
         this.twBauds.AfterCollapse += new TreeViewEventHandler(this.twBauds_AfterCollapse);
         this.twBauds.AfterExpand += new TreeViewEventHandler(this.twBauds_AfterExpand);
         this.twBauds.NodeMouseClick += new TreeNodeMouseClickEventHandler(this.twBauds_NodeMouseClick);
         this.twBauds.MouseDown += new MouseEventHandler(this.twBauds_MouseDown);
         // 
         // fgBauds
         // 
         this.fgBauds.AllowDragging = AllowDraggingEnum.None;
         this.fgBauds.AllowEditing = false;
         this.fgBauds.AllowSorting = AllowSortingEnum.None;
         this.fgBauds.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Flat;
         this.fgBauds.ColumnInfo = "2,0,0,0,0,85,Columns:0{Width:145;Caption:\"Name\";}\t1{Width:214;Caption:\"Value\";}\t";
         this.fgBauds.Dock = DockStyle.Fill;
         this.fgBauds.ExtendLastCol = true;
         this.fgBauds.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
         this.fgBauds.Location = new System.Drawing.Point(0, 0);
         this.fgBauds.Name = "fgBauds";
         this.fgBauds.Rows.Count = 1;
         this.fgBauds.Rows.DefaultSize = 17;
         this.fgBauds.Size = new System.Drawing.Size(398, 328);
         this.fgBauds.StyleInfo = resources.GetString("fgBauds.StyleInfo");
         this.fgBauds.TabIndex = 1;
         this.fgBauds.BeforeEdit += new RowColEventHandler(this.fgBauds_BeforeEdit);
         this.fgBauds.AfterEdit += new RowColEventHandler(this.fgBauds_AfterEdit);
         this.fgBauds.DoubleClick += new System.EventHandler(this.fgBauds_DoubleClick);
         this.fgBauds.KeyDown += new KeyEventHandler(this.fgBauds_KeyDown);
         // 
         // xmlViewTabPage
         // 
         this.xmlViewTabPage.Controls.Add(this.fgXml);
         this.xmlViewTabPage.Location = new System.Drawing.Point(1, 24);
         this.xmlViewTabPage.Name = "xmlViewTabPage";
         this.xmlViewTabPage.Size = new System.Drawing.Size(600, 328);
         this.xmlViewTabPage.TabIndex = 4;
         this.xmlViewTabPage.Text = "XML view";
         // 
         // fgXml
         // 
         this.fgXml.AllowDragging = AllowDraggingEnum.None;
         this.fgXml.AllowEditing = false;
         this.fgXml.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Flat;
         this.fgXml.ColumnInfo = "2,0,0,0,0,85,Columns:0{Width:211;AllowSorting:False;Caption:\"Name\";AllowDragging" +
   ":False;AllowEditing:False;}\t1{Width:214;AllowSorting:False;Caption:\"Value\";Allo" +
   "wDragging:False;AllowEditing:False;}\t";
         this.fgXml.Dock = DockStyle.Fill;
         this.fgXml.ExtendLastCol = true;
         this.fgXml.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
         this.fgXml.Location = new System.Drawing.Point(0, 0);
         this.fgXml.Name = "fgXml";
         this.fgXml.Rows.Count = 1;
         this.fgXml.Rows.DefaultSize = 17;
         this.fgXml.SelectionMode = SelectionModeEnum.Row;
         this.fgXml.Size = new System.Drawing.Size(600, 328);
         this.fgXml.StyleInfo = resources.GetString("fgXml.StyleInfo");
         this.fgXml.TabIndex = 3;
         this.fgXml.AfterCollapse += new RowColEventHandler(this.fgXml_AfterCollapse);
         this.fgXml.DoubleClick += new System.EventHandler(this.fgXml_DoubleClick);
         // 
         // toolbarInputPanel
         // 
         this.toolbarInputPanel.AutoSizeElement = C1.Framework.AutoSizeElement.Both;
         this.toolbarInputPanel.CapturedElement = null;
         this.toolbarInputPanel.Font = new System.Drawing.Font("Segoe UI", 9F);
         this.toolbarInputPanel.Items.Add(this.openButton);
         this.toolbarInputPanel.Items.Add(this.saveButton);
         this.toolbarInputPanel.Items.Add(this.fileSeparator);
         this.toolbarInputPanel.Items.Add(this.findLabel);
         this.toolbarInputPanel.Items.Add(this.findTextBox);
         this.toolbarInputPanel.Items.Add(this.findButton);
         this.toolbarInputPanel.Location = new System.Drawing.Point(4, 4);
         this.toolbarInputPanel.Name = "toolbarInputPanel";
         this.toolbarInputPanel.Size = new System.Drawing.Size(602, 30);
         this.toolbarInputPanel.TabIndex = 0;
         // 
         // openButton
         // 
         this.openButton.Break = BreakType.None;
         this.openButton.Image = global::WSD9ConfigEditor.Properties.Resources.openFolder;
         this.openButton.Name = "openButton";
         this.openButton.TabStop = false;
         this.openButton.Click += new System.EventHandler(this.openButton_Click);
         // 
         // saveButton
         // 
         this.saveButton.Break = BreakType.None;
         this.saveButton.Image = global::WSD9ConfigEditor.Properties.Resources.save;
         this.saveButton.Name = "saveButton";
         this.saveButton.TabStop = false;
         this.saveButton.Click += new System.EventHandler(this.saveButton_Click);
         // 
         // fileSeparator
         // 
         this.fileSeparator.Break = BreakType.None;
         this.fileSeparator.ElementWidth = 1;
         this.fileSeparator.Height = 24;
         this.fileSeparator.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Right;
         this.fileSeparator.Name = "fileSeparator";
         this.fileSeparator.VerticalAlign = C1.Win.C1InputPanel.InputContentAlignment.MiddleCenter;
         this.fileSeparator.Width = 7;
         // 
         // findLabel
         // 
         this.findLabel.Name = "findLabel";
         this.findLabel.Text = "Find:";
         // 
         // findTextBox
         // 
         this.findTextBox.Break = BreakType.None;
         this.findTextBox.Name = "findTextBox";
         this.findTextBox.Width = SPLITTER_DEFAULT_POS;
         this.findTextBox.TextChanged += new System.EventHandler(this.findTextBox_TextChanged);
         // 
         // findButton
         // 
         this.findButton.Image = global::WSD9ConfigEditor.Properties.Resources.find;
         this.findButton.Name = "findButton";
         this.findButton.TabStop = false;
         this.findButton.Click += new System.EventHandler(this.findButton_Click);
         // 
         // Editor
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(246)))), ((int)(((byte)(246)))));
         this.ClientSize = new System.Drawing.Size(610, 417);
         this.Controls.Add(this.formSizer);
         this.Controls.Add(this.ssStatus);
         this.KeyPreview = true;
         this.MinimumSize = new System.Drawing.Size(400, 300);
         this.Name = "Editor";
         this.Text = "Transmitter Configurator";
         this.VisualStyleHolder = C1.Win.C1Ribbon.VisualStyle.Custom;
         this.FormClosing += new FormClosingEventHandler(this.Editor_FormClosing);
         this.Load += new System.EventHandler(this.Editor_Load);
         this.KeyDown += new KeyEventHandler(this.Editor_KeyDown);
         this.Resize += new System.EventHandler(this.Editor_Resize);
         this.cxmItems.ResumeLayout(false);
         this.cxmDims.ResumeLayout(false);
         this.cxmLists.ResumeLayout(false);
         this.cxmBauds.ResumeLayout(false);
         ((System.ComponentModel.ISupportInitialize)(this.ssStatus)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.formSizer)).EndInit();
         this.formSizer.ResumeLayout(false);
         ((System.ComponentModel.ISupportInitialize)(this.txmDockingTab)).EndInit();
         this.txmDockingTab.ResumeLayout(false);
         this.ItemsTabPage.ResumeLayout(false);
         this.spcItems.Panel1.ResumeLayout(false);
         this.spcItems.Panel2.ResumeLayout(false);
         ((System.ComponentModel.ISupportInitialize)(this.spcItems)).EndInit();
         this.spcItems.ResumeLayout(false);
         ((System.ComponentModel.ISupportInitialize)(this.fgItems)).EndInit();
         this.dimensionsTabPage.ResumeLayout(false);
         this.spcDims.Panel1.ResumeLayout(false);
         this.spcDims.Panel2.ResumeLayout(false);
         ((System.ComponentModel.ISupportInitialize)(this.spcDims)).EndInit();
         this.spcDims.ResumeLayout(false);
         ((System.ComponentModel.ISupportInitialize)(this.fgDims)).EndInit();
         this.listsTabPage.ResumeLayout(false);
         this.spcLists.Panel1.ResumeLayout(false);
         this.spcLists.Panel2.ResumeLayout(false);
         ((System.ComponentModel.ISupportInitialize)(this.spcLists)).EndInit();
         this.spcLists.ResumeLayout(false);
         ((System.ComponentModel.ISupportInitialize)(this.fgLists)).EndInit();
         this.baudRatesTabPage.ResumeLayout(false);
         this.spcBauds.Panel1.ResumeLayout(false);
         this.spcBauds.Panel2.ResumeLayout(false);
         ((System.ComponentModel.ISupportInitialize)(this.spcBauds)).EndInit();
         this.spcBauds.ResumeLayout(false);
         ((System.ComponentModel.ISupportInitialize)(this.fgBauds)).EndInit();
         this.xmlViewTabPage.ResumeLayout(false);
         ((System.ComponentModel.ISupportInitialize)(this.fgXml)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.toolbarInputPanel)).EndInit();
         this.ResumeLayout(false);
         this.PerformLayout();

      }
      #endregion
   }
}
