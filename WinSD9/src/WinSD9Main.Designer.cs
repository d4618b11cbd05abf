namespace WinSD9
{
    partial class WinSD9Main
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
            this.ribbon = new C1.Win.C1Ribbon.C1Ribbon();
            this.rappMenu = new C1.Win.C1Ribbon.RibbonApplicationMenu();
            this.rbutOpen = new C1.Win.C1Ribbon.RibbonButton();
            this.rbutNewGraph = new C1.Win.C1Ribbon.RibbonButton();
            this.rbutOpenGraph = new C1.Win.C1Ribbon.RibbonButton();
            this.rsepMenu = new C1.Win.C1Ribbon.RibbonSeparator();
            this.rbutExit = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonQat = new C1.Win.C1Ribbon.RibbonQat();
            this.rtabAccess = new C1.Win.C1Ribbon.RibbonTab();
            this.rgrpAccess = new C1.Win.C1Ribbon.RibbonGroup();
            this.rsbTxms = new C1.Win.C1Ribbon.RibbonSplitButton();
            this.rtgTxms = new C1.Win.C1Ribbon.RibbonToggleGroup();
            this.rsepTxms = new C1.Win.C1Ribbon.RibbonSeparator();
            this.rbutTransmitterManager = new C1.Win.C1Ribbon.RibbonButton();
            this.rbutTxmConfigEditor = new C1.Win.C1Ribbon.RibbonButton();
            this.rtbarItems = new C1.Win.C1Ribbon.RibbonToolBar();
            this.dmxItemSymbol = new WSD9DMXDisplay.DMXDisplayHost();
            this.rcmbItems = new C1.Win.C1Ribbon.RibbonComboBox();
            this.rbutReadItem = new C1.Win.C1Ribbon.RibbonSplitButton();
            this.rbutFindItem = new C1.Win.C1Ribbon.RibbonButton();
            this.rbutComHistory = new C1.Win.C1Ribbon.RibbonButton();
            this.rbutTxmBrowser = new C1.Win.C1Ribbon.RibbonButton();
            this.rtbarItemValue = new C1.Win.C1Ribbon.RibbonToolBar();
            this.rtxtValue = new C1.Win.C1Ribbon.RibbonEditBox();
            this.rcmbItemValueList = new C1.Win.C1Ribbon.RibbonComboBox();
            this.rbutWriteItem = new C1.Win.C1Ribbon.RibbonButton();
            this.rsbUnits = new C1.Win.C1Ribbon.RibbonSplitButton();
            this.rbutIncDecimals = new C1.Win.C1Ribbon.RibbonButton();
            this.rbutDecDecimals = new C1.Win.C1Ribbon.RibbonButton();
            this.rgrpUnitSystem = new C1.Win.C1Ribbon.RibbonGroup();
            this.rsbUnitSystem = new C1.Win.C1Ribbon.RibbonSplitButton();
            this.rtgUnitSystem = new C1.Win.C1Ribbon.RibbonToggleGroup();
            this.rbutUnitSystemAll = new C1.Win.C1Ribbon.RibbonToggleButton();
            this.rbutUnitSystemMetric = new C1.Win.C1Ribbon.RibbonToggleButton();
            this.rbutUnitSystemEnglish = new C1.Win.C1Ribbon.RibbonToggleButton();
            this.rbutErrorHistory = new C1.Win.C1Ribbon.RibbonButton();
            this.rtabTools = new C1.Win.C1Ribbon.RibbonTab();
            this.rgrpData = new C1.Win.C1Ribbon.RibbonGroup();
            this.rbutBackup = new C1.Win.C1Ribbon.RibbonButton();
            this.rbutRestore = new C1.Win.C1Ribbon.RibbonButton();
            this.rbutMasstrack = new C1.Win.C1Ribbon.RibbonButton();
            this.rbutHistorian = new C1.Win.C1Ribbon.RibbonButton();
            this.rbutSyncClock = new C1.Win.C1Ribbon.RibbonButton();
            this.rgrpEngineering = new C1.Win.C1Ribbon.RibbonGroup();
            this.rbutPassword = new C1.Win.C1Ribbon.RibbonButton();
            this.rbutCharSetDesigner = new C1.Win.C1Ribbon.RibbonButton();
            this.rbutUpdate = new C1.Win.C1Ribbon.RibbonButton();
            this.rtabView = new C1.Win.C1Ribbon.RibbonTab();
            this.rgrpView = new C1.Win.C1Ribbon.RibbonGroup();
            this.mnuStyle = new C1.Win.C1Ribbon.RibbonSplitButton();
            this.rtgStyle = new C1.Win.C1Ribbon.RibbonToggleGroup();
            this.mnuStyleItem0 = new C1.Win.C1Ribbon.RibbonToggleButton();
            this.mnuStyleItem1 = new C1.Win.C1Ribbon.RibbonToggleButton();
            this.mnuStyleItem2 = new C1.Win.C1Ribbon.RibbonToggleButton();
            this.mnuStyleItem3 = new C1.Win.C1Ribbon.RibbonToggleButton();
            this.mnuStyleItem4 = new C1.Win.C1Ribbon.RibbonToggleButton();
            this.mnuStyleItem5 = new C1.Win.C1Ribbon.RibbonToggleButton();
            this.mnuWindow = new C1.Win.C1Ribbon.RibbonSplitButton();
            this.rgrpHelp = new C1.Win.C1Ribbon.RibbonGroup();
            this.rbutAbout = new C1.Win.C1Ribbon.RibbonButton();
            this.statusBar = new C1.Win.C1Ribbon.C1StatusBar();
            this.rlblStatusInfo = new C1.Win.C1Ribbon.RibbonLabel();
            this.rbutTxmName = new C1.Win.C1Ribbon.RibbonButton();
            this.rbutTxmCA = new C1.Win.C1Ribbon.RibbonButton();
            this.rbutTxmComSettings = new C1.Win.C1Ribbon.RibbonButton();
            this.rbutTxmProtocol = new C1.Win.C1Ribbon.RibbonButton();
            this.rbutTxmTypeName = new C1.Win.C1Ribbon.RibbonButton();
            this.rbutTxmAnswError = new C1.Win.C1Ribbon.RibbonButton();
            ((System.ComponentModel.ISupportInitialize)(this.ribbon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBar)).BeginInit();
            this.SuspendLayout();
            // 
            // ribbon
            // 
            this.ribbon.ApplicationMenuHolder = this.rappMenu;
            this.ribbon.Location = new System.Drawing.Point(0, 0);
            this.ribbon.Name = "ribbon";
            this.ribbon.QatHolder = this.ribbonQat;
            this.ribbon.Size = new System.Drawing.Size(1100, 119);
            this.ribbon.Tabs.Add(this.rtabAccess);
            this.ribbon.Tabs.Add(this.rtabTools);
            this.ribbon.Tabs.Add(this.rtabView);
            // 
            // rappMenu
            // 
            this.rappMenu.LeftPaneItems.Add(this.rbutOpen);
            this.rappMenu.LeftPaneItems.Add(this.rbutNewGraph);
            this.rappMenu.LeftPaneItems.Add(this.rbutOpenGraph);
            this.rappMenu.LeftPaneItems.Add(this.rsepMenu);
            this.rappMenu.LeftPaneItems.Add(this.rbutExit);
            this.rappMenu.Name = "rappMenu";
            this.rappMenu.SmallImage = global::WinSD9.Properties.Resources.RCTBadgerLogo;
            this.rappMenu.Text = "File";
            this.rappMenu.DropDownWidth = 480;
            // 
            // rbutOpen
            // 
            this.rbutOpen.Name = "rbutOpen";
            this.rbutOpen.SmallImage = global::WinSD9.Properties.Resources.openHS;
            this.rbutOpen.Text = "Open";
            this.rbutOpen.Click += new System.EventHandler(this.rbutOpen_Click);
            // 
            // rbutNewGraph
            // 
            this.rbutNewGraph.Name = "rbutNewGraph";
            this.rbutNewGraph.SmallImage = global::WinSD9.Properties.Resources.newDoc;
            this.rbutNewGraph.Text = "New Graph";
            this.rbutNewGraph.Click += new System.EventHandler(this.rbutNewGraph_Click);
            // 
            // rbutOpenGraph
            // 
            this.rbutOpenGraph.Name = "rbutOpenGraph";
            this.rbutOpenGraph.SmallImage = global::WinSD9.Properties.Resources.openHS;
            this.rbutOpenGraph.Text = "Open Graph";
            this.rbutOpenGraph.Click += new System.EventHandler(this.rbutOpenGraph_Click);
            // 
            // rsepMenu
            // 
            this.rsepMenu.Name = "rsepMenu";
            // 
            // rbutExit
            // 
            this.rbutExit.Name = "rbutExit";
            this.rbutExit.SmallImage = global::WinSD9.Properties.Resources.cmd_delete;
            this.rbutExit.Text = "Exit";
            this.rbutExit.Click += new System.EventHandler(this.rbutExit_Click);
            // 
            // ribbonQat
            // 
            this.ribbonQat.Name = "ribbonQat";
            // 
            // rtabAccess
            // 
            this.rtabAccess.Groups.Add(this.rgrpAccess);
            this.rtabAccess.Groups.Add(this.rgrpUnitSystem);
            this.rtabAccess.Name = "rtabAccess";
            this.rtabAccess.Text = "Access";
            // 
            // rgrpAccess
            // 
            this.rgrpAccess.Items.Add(this.rsbTxms);
            this.rgrpAccess.Items.Add(this.rtbarItems);
            this.rgrpAccess.Items.Add(this.rtbarItemValue);
            this.rgrpAccess.Name = "rgrpAccess";
            this.rgrpAccess.Text = "Transmitter";
            // 
            // rsbTxms
            // 
            this.rsbTxms.Items.Add(this.rtgTxms);
            this.rsbTxms.Items.Add(this.rsepTxms);
            this.rsbTxms.Items.Add(this.rbutTransmitterManager);
            this.rsbTxms.Items.Add(this.rbutTxmConfigEditor);
            this.rsbTxms.LargeImage = global::WinSD9.Properties.Resources.transmitters;
            this.rsbTxms.Name = "rsbTxms";
            this.rsbTxms.Text = "Transmitters";
            // 
            // rtgTxms
            // 
            this.rtgTxms.Name = "rtgTxms";
            // 
            // rsepTxms
            // 
            this.rsepTxms.Name = "rsepTxms";
            // 
            // rbutTransmitterManager
            // 
            this.rbutTransmitterManager.Name = "rbutTransmitterManager";
            this.rbutTransmitterManager.SmallImage = global::WinSD9.Properties.Resources.edit;
            this.rbutTransmitterManager.Text = "Transmitter Manager";
            // 
            // rbutTxmConfigEditor
            // 
            this.rbutTxmConfigEditor.Name = "rbutTxmConfigEditor";
            this.rbutTxmConfigEditor.SmallImage = global::WinSD9.Properties.Resources.PropertiesHS;
            this.rbutTxmConfigEditor.Text = "Configuration Editor";
            // 
            // rtbarItems
            // 
            this.rtbarItems.Items.Add(this.dmxItemSymbol);
            this.rtbarItems.Items.Add(this.rcmbItems);
            this.rtbarItems.Items.Add(this.rbutReadItem);
            this.rtbarItems.Items.Add(this.rbutFindItem);
            this.rtbarItems.Items.Add(this.rbutComHistory);
            this.rtbarItems.Items.Add(this.rbutTxmBrowser);
            this.rtbarItems.Name = "rtbarItems";
            // 
            // dmxItemSymbol
            // 
            this.dmxItemSymbol.Name = "dmxItemSymbol";
            // 
            // rcmbItems
            // 
            this.rcmbItems.Name = "rcmbItems";
            this.rcmbItems.TextAreaWidth = 188;
            // 
            // rbutReadItem
            // 
            this.rbutReadItem.Name = "rbutReadItem";
            this.rbutReadItem.SmallImage = global::WinSD9.Properties.Resources.refresh;
            // 
            // rbutFindItem
            // 
            this.rbutFindItem.Name = "rbutFindItem";
            this.rbutFindItem.SmallImage = global::WinSD9.Properties.Resources.find;
            // 
            // rbutComHistory
            // 
            this.rbutComHistory.Name = "rbutComHistory";
            this.rbutComHistory.SmallImage = global::WinSD9.Properties.Resources.comIdle;
            // 
            // rbutTxmBrowser
            // 
            this.rbutTxmBrowser.Name = "rbutTxmBrowser";
            this.rbutTxmBrowser.SmallImage = global::WinSD9.Properties.Resources.itemView;
            // 
            // rtbarItemValue
            // 
            this.rtbarItemValue.Items.Add(this.rtxtValue);
            this.rtbarItemValue.Items.Add(this.rcmbItemValueList);
            this.rtbarItemValue.Items.Add(this.rbutWriteItem);
            this.rtbarItemValue.Items.Add(this.rsbUnits);
            this.rtbarItemValue.Items.Add(this.rbutIncDecimals);
            this.rtbarItemValue.Items.Add(this.rbutDecDecimals);
            this.rtbarItemValue.Name = "rtbarItemValue";
            // 
            // rtxtValue
            // 
            this.rtxtValue.Name = "rtxtValue";
            this.rtxtValue.TextAreaWidth = 290;
            // 
            // rcmbItemValueList
            // 
            this.rcmbItemValueList.Name = "rcmbItemValueList";
            this.rcmbItemValueList.TextAreaWidth = 278;
            this.rcmbItemValueList.Visible = false;
            // 
            // rbutWriteItem
            // 
            this.rbutWriteItem.Name = "rbutWriteItem";
            this.rbutWriteItem.SmallImage = global::WinSD9.Properties.Resources.accept;
            // 
            // rsbUnits
            // 
            this.rsbUnits.Name = "rsbUnits";
            this.rsbUnits.Text = "[-]";
            // 
            // rbutIncDecimals
            // 
            this.rbutIncDecimals.Name = "rbutIncDecimals";
            this.rbutIncDecimals.SmallImage = global::WinSD9.Properties.Resources.increaseDecimals;
            // 
            // rbutDecDecimals
            // 
            this.rbutDecDecimals.Name = "rbutDecDecimals";
            this.rbutDecDecimals.SmallImage = global::WinSD9.Properties.Resources.decreaseDecimals;
            // 
            // rgrpUnitSystem
            // 
            this.rgrpUnitSystem.Items.Add(this.rsbUnitSystem);
            this.rgrpUnitSystem.Items.Add(this.rbutErrorHistory);
            this.rgrpUnitSystem.Name = "rgrpUnitSystem";
            this.rgrpUnitSystem.Text = "Units";
            // 
            // rsbUnitSystem
            // 
            this.rsbUnitSystem.Items.Add(this.rtgUnitSystem);
            this.rsbUnitSystem.Name = "rsbUnitSystem";
            this.rsbUnitSystem.SmallImage = global::WinSD9.Properties.Resources.unitSysAllSmall;
            this.rsbUnitSystem.Text = "Unit System";
            this.rsbUnitSystem.DropDown += new System.EventHandler(this.rsbUnitSystem_DropDown);
            // 
            // rtgUnitSystem
            // 
            this.rtgUnitSystem.AllowAllButtonsUp = false;
            this.rtgUnitSystem.Items.Add(this.rbutUnitSystemAll);
            this.rtgUnitSystem.Items.Add(this.rbutUnitSystemMetric);
            this.rtgUnitSystem.Items.Add(this.rbutUnitSystemEnglish);
            this.rtgUnitSystem.Name = "rtgUnitSystem";
            // 
            // rbutUnitSystemAll
            // 
            this.rbutUnitSystemAll.Name = "rbutUnitSystemAll";
            this.rbutUnitSystemAll.SmallImage = global::WinSD9.Properties.Resources.unitSysAllSmall;
            this.rbutUnitSystemAll.Tag = TelsaVan.WSD9Utility.UnitSystemEnum.AllUnits;
            this.rbutUnitSystemAll.Text = "All";
            this.rbutUnitSystemAll.Click += new System.EventHandler(this.rbutUnitSystem_Click);
            // 
            // rbutUnitSystemMetric
            // 
            this.rbutUnitSystemMetric.Name = "rbutUnitSystemMetric";
            this.rbutUnitSystemMetric.SmallImage = global::WinSD9.Properties.Resources.unitSysMetricSmall;
            this.rbutUnitSystemMetric.Tag = TelsaVan.WSD9Utility.UnitSystemEnum.Metric;
            this.rbutUnitSystemMetric.Text = "Metric";
            this.rbutUnitSystemMetric.Click += new System.EventHandler(this.rbutUnitSystem_Click);
            // 
            // rbutUnitSystemEnglish
            // 
            this.rbutUnitSystemEnglish.Name = "rbutUnitSystemEnglish";
            this.rbutUnitSystemEnglish.SmallImage = global::WinSD9.Properties.Resources.unitSysEnglishSmall;
            this.rbutUnitSystemEnglish.Tag = TelsaVan.WSD9Utility.UnitSystemEnum.English;
            this.rbutUnitSystemEnglish.Text = "English";
            this.rbutUnitSystemEnglish.Click += new System.EventHandler(this.rbutUnitSystem_Click);
            // 
            // rbutErrorHistory
            // 
            this.rbutErrorHistory.Name = "rbutErrorHistory";
            this.rbutErrorHistory.SmallImage = global::WinSD9.Properties.Resources.error;
            this.rbutErrorHistory.Text = "Error History";
            this.rbutErrorHistory.Click += new System.EventHandler(this.rbutErrorHistory_Click);
            // 
            // rtabTools
            // 
            this.rtabTools.Groups.Add(this.rgrpData);
            this.rtabTools.Groups.Add(this.rgrpEngineering);
            this.rtabTools.Name = "rtabTools";
            this.rtabTools.Text = "Tools";
            // 
            // rgrpData
            // 
            this.rgrpData.Items.Add(this.rbutBackup);
            this.rgrpData.Items.Add(this.rbutRestore);
            this.rgrpData.Items.Add(this.rbutMasstrack);
            this.rgrpData.Items.Add(this.rbutHistorian);
            this.rgrpData.Items.Add(this.rbutSyncClock);
            this.rgrpData.Name = "rgrpData";
            this.rgrpData.Text = "Data";
            // 
            // rbutBackup
            // 
            this.rbutBackup.LargeImage = global::WinSD9.Properties.Resources.Backup32x32;
            this.rbutBackup.Name = "rbutBackup";
            this.rbutBackup.Text = "Backup";
            this.rbutBackup.Click += new System.EventHandler(this.rbutBackup_Click);
            // 
            // rbutRestore
            // 
            this.rbutRestore.LargeImage = global::WinSD9.Properties.Resources.Restore32x32;
            this.rbutRestore.Name = "rbutRestore";
            this.rbutRestore.Text = "Restore";
            this.rbutRestore.Click += new System.EventHandler(this.rbutRestore_Click);
            // 
            // rbutMasstrack
            // 
            this.rbutMasstrack.LargeImage = global::WinSD9.Properties.Resources.largeStart;
            this.rbutMasstrack.Name = "rbutMasstrack";
            this.rbutMasstrack.Text = "Masstrack";
            this.rbutMasstrack.Click += new System.EventHandler(this.rbutMasstrack_Click);
            // 
            // rbutHistorian
            // 
            this.rbutHistorian.LargeImage = global::WinSD9.Properties.Resources.Open32x32;
            this.rbutHistorian.Name = "rbutHistorian";
            this.rbutHistorian.Text = "Historian";
            this.rbutHistorian.Click += new System.EventHandler(this.rbutHistorian_Click);
            // 
            // rbutSyncClock
            // 
            this.rbutSyncClock.LargeImage = global::WinSD9.Properties.Resources.refresh;
            this.rbutSyncClock.Name = "rbutSyncClock";
            this.rbutSyncClock.Text = "Synchronize Clock";
            this.rbutSyncClock.Click += new System.EventHandler(this.rbutSyncClock_Click);
            // 
            // rgrpEngineering
            // 
            this.rgrpEngineering.Items.Add(this.rbutPassword);
            this.rgrpEngineering.Items.Add(this.rbutCharSetDesigner);
            this.rgrpEngineering.Items.Add(this.rbutUpdate);
            this.rgrpEngineering.Name = "rgrpEngineering";
            this.rgrpEngineering.Text = "Engineering";
            // 
            // rbutPassword
            // 
            this.rbutPassword.LargeImage = global::WinSD9.Properties.Resources.Question32x32;
            this.rbutPassword.Name = "rbutPassword";
            this.rbutPassword.Text = "Password";
            this.rbutPassword.Click += new System.EventHandler(this.rbutPassword_Click);
            // 
            // rbutCharSetDesigner
            // 
            this.rbutCharSetDesigner.LargeImage = global::WinSD9.Properties.Resources.edit;
            this.rbutCharSetDesigner.Name = "rbutCharSetDesigner";
            this.rbutCharSetDesigner.Text = "Character Set Editor";
            this.rbutCharSetDesigner.Click += new System.EventHandler(this.rbutCharSetDesigner_Click);
            // 
            // rbutUpdate
            // 
            this.rbutUpdate.LargeImage = global::WinSD9.Properties.Resources.refresh;
            this.rbutUpdate.Name = "rbutUpdate";
            this.rbutUpdate.Text = "Check for Updates";
            this.rbutUpdate.Click += new System.EventHandler(this.rbutUpdate_Click);
            // 
            // rtabView
            // 
            this.rtabView.Groups.Add(this.rgrpView);
            this.rtabView.Groups.Add(this.rgrpHelp);
            this.rtabView.Name = "rtabView";
            this.rtabView.Text = "View";
            // 
            // rgrpView
            // 
            this.rgrpView.Items.Add(this.mnuStyle);
            this.rgrpView.Items.Add(this.mnuWindow);
            this.rgrpView.Name = "rgrpView";
            this.rgrpView.Text = "View";
            // 
            // mnuStyle
            // 
            this.mnuStyle.Items.Add(this.rtgStyle);
            this.mnuStyle.Name = "mnuStyle";
            this.mnuStyle.SmallImage = global::WinSD9.Properties.Resources.Groups;
            this.mnuStyle.Text = "Style";
            // 
            // rtgStyle
            // 
            this.rtgStyle.AllowAllButtonsUp = false;
            this.rtgStyle.Items.Add(this.mnuStyleItem0);
            this.rtgStyle.Items.Add(this.mnuStyleItem1);
            this.rtgStyle.Items.Add(this.mnuStyleItem2);
            this.rtgStyle.Items.Add(this.mnuStyleItem3);
            this.rtgStyle.Items.Add(this.mnuStyleItem4);
            this.rtgStyle.Items.Add(this.mnuStyleItem5);
            this.rtgStyle.Name = "rtgStyle";
            // 
            // mnuStyleItem0
            // 
            this.mnuStyleItem0.Name = "mnuStyleItem0";
            this.mnuStyleItem0.Tag = C1.Win.C1Ribbon.VisualStyle.Office2007Blue;
            this.mnuStyleItem0.Text = "Office 2007 Blue";
            this.mnuStyleItem0.Click += new System.EventHandler(this.mnuStyleItem_Click);
            // 
            // mnuStyleItem1
            // 
            this.mnuStyleItem1.Name = "mnuStyleItem1";
            this.mnuStyleItem1.Tag = C1.Win.C1Ribbon.VisualStyle.Office2007Silver;
            this.mnuStyleItem1.Text = "Office 2007 Silver";
            this.mnuStyleItem1.Click += new System.EventHandler(this.mnuStyleItem_Click);
            // 
            // mnuStyleItem2
            // 
            this.mnuStyleItem2.Name = "mnuStyleItem2";
            this.mnuStyleItem2.Tag = C1.Win.C1Ribbon.VisualStyle.Office2007Black;
            this.mnuStyleItem2.Text = "Office 2007 Black";
            this.mnuStyleItem2.Click += new System.EventHandler(this.mnuStyleItem_Click);
            // 
            // mnuStyleItem3
            // 
            this.mnuStyleItem3.Name = "mnuStyleItem3";
            this.mnuStyleItem3.Tag = C1.Win.C1Ribbon.VisualStyle.Office2010Blue;
            this.mnuStyleItem3.Text = "Office 2010 Blue";
            this.mnuStyleItem3.Click += new System.EventHandler(this.mnuStyleItem_Click);
            // 
            // mnuStyleItem4
            // 
            this.mnuStyleItem4.Name = "mnuStyleItem4";
            this.mnuStyleItem4.Tag = C1.Win.C1Ribbon.VisualStyle.Office2010Silver;
            this.mnuStyleItem4.Text = "Office 2010 Silver";
            this.mnuStyleItem4.Click += new System.EventHandler(this.mnuStyleItem_Click);
            // 
            // mnuStyleItem5
            // 
            this.mnuStyleItem5.Name = "mnuStyleItem5";
            this.mnuStyleItem5.Tag = C1.Win.C1Ribbon.VisualStyle.Office2010Black;
            this.mnuStyleItem5.Text = "Office 2010 Black";
            this.mnuStyleItem5.Click += new System.EventHandler(this.mnuStyleItem_Click);
            // 
            // mnuWindow
            // 
            this.mnuWindow.Name = "mnuWindow";
            this.mnuWindow.SmallImage = global::WinSD9.Properties.Resources.newDoc;
            this.mnuWindow.Text = "Window";
            this.mnuWindow.DropDown += new System.EventHandler(this.mnuWindow_DropDown);
            // 
            // rgrpHelp
            // 
            this.rgrpHelp.Items.Add(this.rbutAbout);
            this.rgrpHelp.Name = "rgrpHelp";
            this.rgrpHelp.Text = "Help";
            // 
            // rbutAbout
            // 
            this.rbutAbout.LargeImage = global::WinSD9.Properties.Resources.RCTBadgerLogo;
            this.rbutAbout.Name = "rbutAbout";
            this.rbutAbout.Text = "About";
            this.rbutAbout.Click += new System.EventHandler(this.rbutAbout_Click);
            // 
            // statusBar
            // 
            this.statusBar.LeftPaneItems.Add(this.rlblStatusInfo);
            this.statusBar.Location = new System.Drawing.Point(0, 777);
            this.statusBar.Name = "statusBar";
            this.statusBar.RightPaneItems.Add(this.rbutTxmName);
            this.statusBar.RightPaneItems.Add(this.rbutTxmCA);
            this.statusBar.RightPaneItems.Add(this.rbutTxmComSettings);
            this.statusBar.RightPaneItems.Add(this.rbutTxmProtocol);
            this.statusBar.RightPaneItems.Add(this.rbutTxmTypeName);
            this.statusBar.RightPaneItems.Add(this.rbutTxmAnswError);
            this.statusBar.Size = new System.Drawing.Size(1100, 23);
            // 
            // rlblStatusInfo
            // 
            this.rlblStatusInfo.Name = "rlblStatusInfo";
            this.rlblStatusInfo.SmallImage = global::WinSD9.Properties.Resources.comIdle;
            this.rlblStatusInfo.Text = "-";
            // 
            // rbutTxmName
            // 
            this.rbutTxmName.Name = "rbutTxmName";
            this.rbutTxmName.Text = "?";
            // 
            // rbutTxmCA
            // 
            this.rbutTxmCA.Name = "rbutTxmCA";
            this.rbutTxmCA.Text = "?";
            // 
            // rbutTxmComSettings
            // 
            this.rbutTxmComSettings.Name = "rbutTxmComSettings";
            this.rbutTxmComSettings.Text = "?";
            // 
            // rbutTxmProtocol
            // 
            this.rbutTxmProtocol.Name = "rbutTxmProtocol";
            this.rbutTxmProtocol.Text = "?";
            // 
            // rbutTxmTypeName
            // 
            this.rbutTxmTypeName.Name = "rbutTxmTypeName";
            this.rbutTxmTypeName.Text = "?";
            // 
            // rbutTxmAnswError
            // 
            this.rbutTxmAnswError.Name = "rbutTxmAnswError";
            this.rbutTxmAnswError.SmallImage = global::WinSD9.Properties.Resources.comAnswErrOk;
            this.rbutTxmAnswError.Visible = false;
            // 
            // WinSD9Main
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1100, 800);
            this.Controls.Add(this.statusBar);
            this.Controls.Add(this.ribbon);
            this.IsMdiContainer = true;
            this.KeyPreview = true;
            this.Name = "WinSD9Main";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "RCT Console";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.WinSD9Main_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.WinSD9Main_FormClosed);
            this.Load += new System.EventHandler(this.WinSD9Main_Load);
            this.Shown += new System.EventHandler(this.WinSD9Main_Shown);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.WinSD9Main_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.ribbon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBar)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private C1.Win.C1Ribbon.C1Ribbon ribbon;
        private C1.Win.C1Ribbon.RibbonApplicationMenu rappMenu;
        private C1.Win.C1Ribbon.RibbonButton rbutOpen;
        private C1.Win.C1Ribbon.RibbonButton rbutNewGraph;
        private C1.Win.C1Ribbon.RibbonButton rbutOpenGraph;
        private C1.Win.C1Ribbon.RibbonSeparator rsepMenu;
        private C1.Win.C1Ribbon.RibbonButton rbutExit;
        private C1.Win.C1Ribbon.RibbonQat ribbonQat;
        private C1.Win.C1Ribbon.RibbonTab rtabAccess;
        private C1.Win.C1Ribbon.RibbonGroup rgrpAccess;
        private C1.Win.C1Ribbon.RibbonSplitButton rsbTxms;
        private C1.Win.C1Ribbon.RibbonToggleGroup rtgTxms;
        private C1.Win.C1Ribbon.RibbonSeparator rsepTxms;
        private C1.Win.C1Ribbon.RibbonButton rbutTransmitterManager;
        private C1.Win.C1Ribbon.RibbonButton rbutTxmConfigEditor;
        private C1.Win.C1Ribbon.RibbonToolBar rtbarItems;
        private WSD9DMXDisplay.DMXDisplayHost dmxItemSymbol;
        private C1.Win.C1Ribbon.RibbonComboBox rcmbItems;
        private C1.Win.C1Ribbon.RibbonSplitButton rbutReadItem;
        private C1.Win.C1Ribbon.RibbonButton rbutFindItem;
        private C1.Win.C1Ribbon.RibbonButton rbutComHistory;
        private C1.Win.C1Ribbon.RibbonButton rbutTxmBrowser;
        private C1.Win.C1Ribbon.RibbonToolBar rtbarItemValue;
        private C1.Win.C1Ribbon.RibbonEditBox rtxtValue;
        private C1.Win.C1Ribbon.RibbonComboBox rcmbItemValueList;
        private C1.Win.C1Ribbon.RibbonButton rbutWriteItem;
        private C1.Win.C1Ribbon.RibbonSplitButton rsbUnits;
        private C1.Win.C1Ribbon.RibbonButton rbutIncDecimals;
        private C1.Win.C1Ribbon.RibbonButton rbutDecDecimals;
        private C1.Win.C1Ribbon.RibbonGroup rgrpUnitSystem;
        private C1.Win.C1Ribbon.RibbonSplitButton rsbUnitSystem;
        private C1.Win.C1Ribbon.RibbonToggleGroup rtgUnitSystem;
        private C1.Win.C1Ribbon.RibbonToggleButton rbutUnitSystemAll;
        private C1.Win.C1Ribbon.RibbonToggleButton rbutUnitSystemMetric;
        private C1.Win.C1Ribbon.RibbonToggleButton rbutUnitSystemEnglish;
        private C1.Win.C1Ribbon.RibbonButton rbutErrorHistory;
        private C1.Win.C1Ribbon.RibbonTab rtabTools;
        private C1.Win.C1Ribbon.RibbonGroup rgrpData;
        private C1.Win.C1Ribbon.RibbonButton rbutBackup;
        private C1.Win.C1Ribbon.RibbonButton rbutRestore;
        private C1.Win.C1Ribbon.RibbonButton rbutMasstrack;
        private C1.Win.C1Ribbon.RibbonButton rbutHistorian;
        private C1.Win.C1Ribbon.RibbonButton rbutSyncClock;
        private C1.Win.C1Ribbon.RibbonGroup rgrpEngineering;
        private C1.Win.C1Ribbon.RibbonButton rbutPassword;
        private C1.Win.C1Ribbon.RibbonButton rbutCharSetDesigner;
        private C1.Win.C1Ribbon.RibbonButton rbutUpdate;
        private C1.Win.C1Ribbon.RibbonTab rtabView;
        private C1.Win.C1Ribbon.RibbonGroup rgrpView;
        private C1.Win.C1Ribbon.RibbonSplitButton mnuStyle;
        private C1.Win.C1Ribbon.RibbonToggleGroup rtgStyle;
        private C1.Win.C1Ribbon.RibbonToggleButton mnuStyleItem0;
        private C1.Win.C1Ribbon.RibbonToggleButton mnuStyleItem1;
        private C1.Win.C1Ribbon.RibbonToggleButton mnuStyleItem2;
        private C1.Win.C1Ribbon.RibbonToggleButton mnuStyleItem3;
        private C1.Win.C1Ribbon.RibbonToggleButton mnuStyleItem4;
        private C1.Win.C1Ribbon.RibbonToggleButton mnuStyleItem5;
        private C1.Win.C1Ribbon.RibbonSplitButton mnuWindow;
        private C1.Win.C1Ribbon.RibbonGroup rgrpHelp;
        private C1.Win.C1Ribbon.RibbonButton rbutAbout;
        private C1.Win.C1Ribbon.C1StatusBar statusBar;
        private C1.Win.C1Ribbon.RibbonLabel rlblStatusInfo;
        private C1.Win.C1Ribbon.RibbonButton rbutTxmName;
        private C1.Win.C1Ribbon.RibbonButton rbutTxmCA;
        private C1.Win.C1Ribbon.RibbonButton rbutTxmComSettings;
        private C1.Win.C1Ribbon.RibbonButton rbutTxmProtocol;
        private C1.Win.C1Ribbon.RibbonButton rbutTxmTypeName;
        private C1.Win.C1Ribbon.RibbonButton rbutTxmAnswError;
    }
}
