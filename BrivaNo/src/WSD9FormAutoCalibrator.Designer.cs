using System;
using System.IO;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.C1Ribbon;
using TelsaVan;
using WSD9DMXDisplay;
using SolsaVio;
using WSD9Wizard;

using BrateTra;
using c1f = C1FlexGroup;
using cde = System.Collections.Generic;
using System.Text;


namespace BrivaNo
{
	public partial class WSD9FormAutoCalibrator : ChildRibbonForm
	{
/// <summary>
/// Designer-built layout; BeginInit/SuspendLayout calls pair with EndInit/ResumeLayout at the end,
/// so keep them balanced.
/// </summary>
private void InitializeComponent()
{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WSD9FormAutoCalibrator));
			this.appRibbon = new C1.Win.C1Ribbon.C1Ribbon();
			this.rAppMenu = new C1.Win.C1Ribbon.RibbonApplicationMenu();
			this.closeRButton = new C1.Win.C1Ribbon.RibbonButton();
			this.newCalibrationRButton = new C1.Win.C1Ribbon.RibbonButton();
			this.newCalibrationFromFileRButton = new C1.Win.C1Ribbon.RibbonButton();
			this.openCalibrationRButton = new C1.Win.C1Ribbon.RibbonButton();
			this.saveCalibrationRButton = new C1.Win.C1Ribbon.RibbonButton();
			this.saveCalibrationAsRButton = new C1.Win.C1Ribbon.RibbonButton();
			this.appMenuRSeparator1 = new C1.Win.C1Ribbon.RibbonSeparator();
			this.exportToExcelRButton = new C1.Win.C1Ribbon.RibbonButton();
			this.printCalibrationRButton = new C1.Win.C1Ribbon.RibbonButton();
			this.appMenuRSeparator2 = new C1.Win.C1Ribbon.RibbonSeparator();
			this.editCalInfoRButton = new C1.Win.C1Ribbon.RibbonButton();
			this.editScaleRButton = new C1.Win.C1Ribbon.RibbonButton();
			this.ribbonBottomToolBar = new C1.Win.C1Ribbon.RibbonBottomToolBar();
			this.ribbonConfigToolBar1 = new C1.Win.C1Ribbon.RibbonConfigToolBar();
			this.ribbonQat1 = new C1.Win.C1Ribbon.RibbonQat();
			this.homeRTab = new C1.Win.C1Ribbon.RibbonTab();
			this.calibrationControlRGroup = new C1.Win.C1Ribbon.RibbonGroup();
			this.startCalibrationRButton = new C1.Win.C1Ribbon.RibbonButton();
			this.aborCalibrationRButton = new C1.Win.C1Ribbon.RibbonButton();
			this.measurementPointsRGroup = new C1.Win.C1Ribbon.RibbonGroup();
			this.refreshRButton = new C1.Win.C1Ribbon.RibbonButton();
			this.editMeasPointRButton = new C1.Win.C1Ribbon.RibbonButton();
			this.newMeasPointRButton = new C1.Win.C1Ribbon.RibbonButton();
			this.deleteMeasPointRButton = new C1.Win.C1Ribbon.RibbonButton();
			this.ribbonSeparator1 = new C1.Win.C1Ribbon.RibbonSeparator();
			this.copyMeasPointButton = new C1.Win.C1Ribbon.RibbonButton();
			this.pasteMeasPointRButton = new C1.Win.C1Ribbon.RibbonButton();
			this.clearMeasPointRButton = new C1.Win.C1Ribbon.RibbonButton();
			this.ribbonSeparator2 = new C1.Win.C1Ribbon.RibbonSeparator();
			this.moreDecimalsRButton = new C1.Win.C1Ribbon.RibbonButton();
			this.lessDecimalsRButton = new C1.Win.C1Ribbon.RibbonButton();
			this.unitEditorRButton = new C1.Win.C1Ribbon.RibbonButton();
			this.ribbonSeparator3 = new C1.Win.C1Ribbon.RibbonSeparator();
			this.moveMeasPointUpRButton = new C1.Win.C1Ribbon.RibbonButton();
			this.moveMeasPointDownRButton = new C1.Win.C1Ribbon.RibbonButton();
			this.ghostRLabel = new C1.Win.C1Ribbon.RibbonLabel();
			this.miscellaneousRGroup = new C1.Win.C1Ribbon.RibbonGroup();
			this.dataLoggerGraphRButton = new C1.Win.C1Ribbon.RibbonButton();
			this.errorGraphRButton = new C1.Win.C1Ribbon.RibbonButton();
			this.flowGaugeRButton = new C1.Win.C1Ribbon.RibbonButton();
			this.specialFunctionsRGroup = new C1.Win.C1Ribbon.RibbonGroup();
			this.sensorLinearizationManagerRButton = new C1.Win.C1Ribbon.RibbonButton();
			this.ribbonTopToolBar1 = new C1.Win.C1Ribbon.RibbonTopToolBar();
			this.appStatusBar = new C1.Win.C1Ribbon.C1StatusBar();
			this.autoSaveRToggleButton = new C1.Win.C1Ribbon.RibbonToggleButton();
			this.scaleComHistoryRButton = new C1.Win.C1Ribbon.RibbonButton();
			this.showLogFileRButton = new C1.Win.C1Ribbon.RibbonButton();
			this.ribbonSeparator4 = new C1.Win.C1Ribbon.RibbonSeparator();
			this.ZeroPhaseRLabel = new C1.Win.C1Ribbon.RibbonLabel();
			this.ZeroShiftRLabel = new C1.Win.C1Ribbon.RibbonLabel();
			this.CurrentOutRLabel = new C1.Win.C1Ribbon.RibbonLabel();
			this.TareMassRLabel = new C1.Win.C1Ribbon.RibbonLabel();
			this.MassRLabel = new C1.Win.C1Ribbon.RibbonLabel();
			this.progressRLabel = new C1.Win.C1Ribbon.RibbonLabel();
			this.progressRProgressBar = new C1.Win.C1Ribbon.RibbonProgressBar();
			this.appSizer = new C1.Win.C1Sizer.C1Sizer();
			this.logTextBox = new System.Windows.Forms.TextBox();
			this.fgMeasurements = new C1FlexGroup.C1FlexGroup();
			((System.ComponentModel.ISupportInitialize)(this.appRibbon)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.appStatusBar)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.appSizer)).BeginInit();
			this.appSizer.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.fgMeasurements)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.fgMeasurements.Grid)).BeginInit();
			this.SuspendLayout();
			// 
			// appRibbon
			// 
			this.appRibbon.ApplicationMenuHolder = this.rAppMenu;
			this.appRibbon.AutoSizeElement = C1.Framework.AutoSizeElement.Width;
			this.appRibbon.BottomToolBarHolder = this.ribbonBottomToolBar;
			this.appRibbon.ConfigToolBarHolder = this.ribbonConfigToolBar1;
			this.appRibbon.Location = new System.Drawing.Point(0, 0);
			this.appRibbon.Name = "appRibbon";
			this.appRibbon.QatHolder = this.ribbonQat1;
			this.appRibbon.Size = new System.Drawing.Size(632, 143);
			this.appRibbon.Tabs.Add(this.homeRTab);
			this.appRibbon.TopToolBarHolder = this.ribbonTopToolBar1;
			// 
			// rAppMenu
			// 
			this.rAppMenu.BottomPaneItems.Add(this.closeRButton);
			this.rAppMenu.DropDownWidth = 500;
			this.rAppMenu.LeftPaneItems.Add(this.newCalibrationRButton);
			this.rAppMenu.LeftPaneItems.Add(this.newCalibrationFromFileRButton);
			this.rAppMenu.LeftPaneItems.Add(this.openCalibrationRButton);
			this.rAppMenu.LeftPaneItems.Add(this.saveCalibrationRButton);
			this.rAppMenu.LeftPaneItems.Add(this.saveCalibrationAsRButton);
			this.rAppMenu.LeftPaneItems.Add(this.appMenuRSeparator1);
			this.rAppMenu.LeftPaneItems.Add(this.exportToExcelRButton);
			this.rAppMenu.LeftPaneItems.Add(this.printCalibrationRButton);
			this.rAppMenu.LeftPaneItems.Add(this.appMenuRSeparator2);
			this.rAppMenu.LeftPaneItems.Add(this.editCalInfoRButton);
			this.rAppMenu.LeftPaneItems.Add(this.editScaleRButton);
			this.rAppMenu.Name = HKeyrAppMenu;
			this.rAppMenu.Text = "File";
			// 
			// closeRButton
			// 
			this.closeRButton.Name = HKeyCloseRButton;
			this.closeRButton.SmallImage = global::BrivaNo.Properties.Resources.DeleteHS;
			this.closeRButton.Text = "Quit";
			this.closeRButton.Click += new System.EventHandler(this.closeRButton_Click);
			// 
			// newCalibrationRButton
			// 
			this.newCalibrationRButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("newCalibrationRButton.LargeImage")));
			this.newCalibrationRButton.Name = HKeynewCalibrationRButton;
			this.newCalibrationRButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("newCalibrationRButton.SmallImage")));
			this.newCalibrationRButton.Text = "New";
			this.newCalibrationRButton.Click += new System.EventHandler(this.newCalibrationButton_Click);
			// 
			// newCalibrationFromFileRButton
			// 
			this.newCalibrationFromFileRButton.LargeImage = global::BrivaNo.Properties.Resources.newBasedOn;
			this.newCalibrationFromFileRButton.Name = HKeynewCalibrationFromFileRButton;
			this.newCalibrationFromFileRButton.Text = "New, based on template...";
			this.newCalibrationFromFileRButton.Click += new System.EventHandler(this.newCalibrationBasedOnButton_Click);
			// 
			// openCalibrationRButton
			// 
			this.openCalibrationRButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("openCalibrationRButton.LargeImage")));
			this.openCalibrationRButton.Name = HKeyopenCalibrationRButton;
			this.openCalibrationRButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("openCalibrationRButton.SmallImage")));
			this.openCalibrationRButton.Text = "Open...";
			this.openCalibrationRButton.Click += new System.EventHandler(this.openCalibrationRButton_Click);
			// 
			// saveCalibrationRButton
			// 
			this.saveCalibrationRButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("saveCalibrationRButton.LargeImage")));
			this.saveCalibrationRButton.Name = HKeysaveCalibrationRButton;
			this.saveCalibrationRButton.Text = "Save";
			this.saveCalibrationRButton.Click += new System.EventHandler(this.saveCalibrationRButton_Click);
			// 
			// saveCalibrationAsRButton
			// 
			this.saveCalibrationAsRButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("saveCalibrationAsRButton.LargeImage")));
			this.saveCalibrationAsRButton.Name = HKeysaveCalibrationAsRButton;
			this.saveCalibrationAsRButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("saveCalibrationAsRButton.SmallImage")));
			this.saveCalibrationAsRButton.Text = "Save as...";
			this.saveCalibrationAsRButton.Click += new System.EventHandler(this.saveCalibrationAsRButton_Click);
			// 
			// appMenuRSeparator1
			// 
			this.appMenuRSeparator1.Name = "appMenuRSeparator1";
			// 
			// exportToExcelRButton
			// 
			this.exportToExcelRButton.LargeImage = global::BrivaNo.Properties.Resources.Excel32x32;
			this.exportToExcelRButton.Name = HKeyexportToExcelRButton;
			this.exportToExcelRButton.SmallImage = global::BrivaNo.Properties.Resources.Excel;
			this.exportToExcelRButton.Text = "Export to Excel";
			this.exportToExcelRButton.Click += new System.EventHandler(this.exportToExcelRButton_Click);
			// 
			// printCalibrationRButton
			// 
			this.printCalibrationRButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("printCalibrationRButton.LargeImage")));
			this.printCalibrationRButton.Name = HKeyprintCalibrationRButton;
			this.printCalibrationRButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("printCalibrationRButton.SmallImage")));
			this.printCalibrationRButton.Text = "Print report...";
			this.printCalibrationRButton.Click += new System.EventHandler(this.printCalibrationRButton_Click);
			// 
			// appMenuRSeparator2
			// 
			this.appMenuRSeparator2.Name = "appMenuRSeparator2";
			// 
			// editCalInfoRButton
			// 
			this.editCalInfoRButton.LargeImage = global::BrivaNo.Properties.Resources.Properties32x32;
			this.editCalInfoRButton.Name = HKeyeditCalInfoRButton;
			this.editCalInfoRButton.SmallImage = global::BrivaNo.Properties.Resources.property;
			this.editCalInfoRButton.Text = "Edit calibration info...";
			this.editCalInfoRButton.Click += new System.EventHandler(this.editCalInfoRButton_Click);
			// 
			// editScaleRButton
			// 
			this.editScaleRButton.LargeImage = global::BrivaNo.Properties.Resources.Scale32x32;
			this.editScaleRButton.Name = HKeyeditScaleRButton;
			this.editScaleRButton.SmallImage = global::BrivaNo.Properties.Resources.Scale16x16;
			this.editScaleRButton.Text = "Scale...";
			this.editScaleRButton.Click += new System.EventHandler(this.editScaleRButton_Click);
			// 
			// ribbonBottomToolBar
			// 
			this.ribbonBottomToolBar.Name = "ribbonBottomToolBar";
			// 
			// ribbonConfigToolBar1
			// 
			this.ribbonConfigToolBar1.Name = "ribbonConfigToolBar1";
			// 
			// ribbonQat1
			// 
			this.ribbonQat1.Name = "ribbonQat1";
			// 
			// homeRTab
			// 
			this.homeRTab.Groups.Add(this.calibrationControlRGroup);
			this.homeRTab.Groups.Add(this.measurementPointsRGroup);
			this.homeRTab.Groups.Add(this.miscellaneousRGroup);
			this.homeRTab.Groups.Add(this.specialFunctionsRGroup);
			this.homeRTab.Name = HKeyhomeRTab;
			this.homeRTab.Text = "Tab";
			// 
			// calibrationControlRGroup
			// 
			this.calibrationControlRGroup.Items.Add(this.startCalibrationRButton);
			this.calibrationControlRGroup.Items.Add(this.aborCalibrationRButton);
			this.calibrationControlRGroup.Name = HKeycalibrationControlRGroup;
			this.calibrationControlRGroup.Text = "Calibration";
			// 
			// startCalibrationRButton
			// 
			this.startCalibrationRButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("startCalibrationRButton.LargeImage")));
			this.startCalibrationRButton.Name = HKeystartCalibrationRButton;
			this.startCalibrationRButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("startCalibrationRButton.SmallImage")));
			this.startCalibrationRButton.Text = "Start Calibration";
			this.startCalibrationRButton.Click += new System.EventHandler(this.startCalibrationRButton_Click);
			// 
			// aborCalibrationRButton
			// 
			this.aborCalibrationRButton.Enabled = false;
			this.aborCalibrationRButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("aborCalibrationRButton.LargeImage")));
			this.aborCalibrationRButton.Name = HKeyaborCalibrationRButton;
			this.aborCalibrationRButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("aborCalibrationRButton.SmallImage")));
			this.aborCalibrationRButton.Text = "Abort Calibration";
			this.aborCalibrationRButton.Click += new System.EventHandler(this.aborCalibrationRButton_Click);
			// 
			// measurementPointsRGroup
			// 
			this.measurementPointsRGroup.Items.Add(this.refreshRButton);
			this.measurementPointsRGroup.Items.Add(this.editMeasPointRButton);
			this.measurementPointsRGroup.Items.Add(this.newMeasPointRButton);
			this.measurementPointsRGroup.Items.Add(this.deleteMeasPointRButton);
			this.measurementPointsRGroup.Items.Add(this.ribbonSeparator1);
			this.measurementPointsRGroup.Items.Add(this.copyMeasPointButton);
			this.measurementPointsRGroup.Items.Add(this.pasteMeasPointRButton);
			this.measurementPointsRGroup.Items.Add(this.clearMeasPointRButton);
			this.measurementPointsRGroup.Items.Add(this.ribbonSeparator2);
			this.measurementPointsRGroup.Items.Add(this.moreDecimalsRButton);
			this.measurementPointsRGroup.Items.Add(this.lessDecimalsRButton);
			this.measurementPointsRGroup.Items.Add(this.unitEditorRButton);
			this.measurementPointsRGroup.Items.Add(this.ribbonSeparator3);
			this.measurementPointsRGroup.Items.Add(this.moveMeasPointUpRButton);
			this.measurementPointsRGroup.Items.Add(this.moveMeasPointDownRButton);
			this.measurementPointsRGroup.Items.Add(this.ghostRLabel);
			this.measurementPointsRGroup.Name = HKeymeasurementPointsRGroup;
			this.measurementPointsRGroup.Text = "Measurement points";
			// 
			// refreshRButton
			// 
			this.refreshRButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("refreshRButton.LargeImage")));
			this.refreshRButton.Name = HKeyrefreshRButton;
			this.refreshRButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("refreshRButton.SmallImage")));
			this.refreshRButton.Text = "Refresh Results";
			this.refreshRButton.Click += new System.EventHandler(this.refreshRButton_Click);
			// 
			// editMeasPointRButton
			// 
			this.editMeasPointRButton.Name = HKeyeditMeasPointRButton;
			this.editMeasPointRButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("editMeasPointRButton.SmallImage")));
			this.editMeasPointRButton.Text = "Edit";
			this.editMeasPointRButton.Click += new System.EventHandler(this.editMeasPointRButton_Click);
			// 
			// newMeasPointRButton
			// 
			this.newMeasPointRButton.Name = HKeynewMeasPointRButton;
			this.newMeasPointRButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("newMeasPointRButton.SmallImage")));
			this.newMeasPointRButton.Text = "Add new";
			this.newMeasPointRButton.Click += new System.EventHandler(this.newMeasPointRButton_Click);
			// 
			// deleteMeasPointRButton
			// 
			this.deleteMeasPointRButton.Name = HKeydeleteMeasPointRButton;
			this.deleteMeasPointRButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("deleteMeasPointRButton.SmallImage")));
			this.deleteMeasPointRButton.Text = "Remove";
			this.deleteMeasPointRButton.Click += new System.EventHandler(this.deleteMeasPointRButton_Click);
			// 
			// ribbonSeparator1
			// 
			this.ribbonSeparator1.Name = "ribbonSeparator1";
			// 
			// copyMeasPointButton
			// 
			this.copyMeasPointButton.Name = HKeycopyMeasPointButton;
			this.copyMeasPointButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("copyMeasPointButton.SmallImage")));
			this.copyMeasPointButton.Text = "Copy";
			this.copyMeasPointButton.Click += new System.EventHandler(this.copyMeasPointButton_Click);
			// 
			// pasteMeasPointRButton
			// 
			this.pasteMeasPointRButton.Name = HKeypasteMeasPointRButton;
			this.pasteMeasPointRButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("pasteMeasPointRButton.SmallImage")));
			this.pasteMeasPointRButton.Text = "Paste";
			this.pasteMeasPointRButton.Click += new System.EventHandler(this.pasteMeasPointRButton_Click);
			// 
			// clearMeasPointRButton
			// 
			this.clearMeasPointRButton.Name = HKeyclearMeasPointRButton;
			this.clearMeasPointRButton.SmallImage = global::BrivaNo.Properties.Resources.newDoc;
			this.clearMeasPointRButton.Text = "Clear";
			this.clearMeasPointRButton.Click += new System.EventHandler(this.clearMeasPointRButton_Click);
			// 
			// ribbonSeparator2
			// 
			this.ribbonSeparator2.Name = "ribbonSeparator2";
			// 
			// moreDecimalsRButton
			// 
			this.moreDecimalsRButton.Name = HKeymoreDecimalsRButton;
			this.moreDecimalsRButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("moreDecimalsRButton.SmallImage")));
			this.moreDecimalsRButton.Text = "Increment";
			this.moreDecimalsRButton.Click += new System.EventHandler(this.moreDecimalsRButton_Click);
			// 
			// lessDecimalsRButton
			// 
			this.lessDecimalsRButton.Name = HKeylessDecimalsRButton;
			this.lessDecimalsRButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("lessDecimalsRButton.SmallImage")));
			this.lessDecimalsRButton.Text = "Decrement";
			this.lessDecimalsRButton.Click += new System.EventHandler(this.lessDecimalsRButton_Click);
			// 
			// unitEditorRButton
			// 
			this.unitEditorRButton.Name = HKeyunitEditorRButton;
			this.unitEditorRButton.SmallImage = global::BrivaNo.Properties.Resources.unitEditor;
			this.unitEditorRButton.Text = "Edit unit";
			this.unitEditorRButton.Click += new System.EventHandler(this.editUnitRButton_Click);
			// 
			// ribbonSeparator3
			// 
			this.ribbonSeparator3.Name = "ribbonSeparator3";
			// 
			// moveMeasPointUpRButton
			// 
			this.moveMeasPointUpRButton.Name = HKeymoveMeasPointUpRButton;
			this.moveMeasPointUpRButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("moveMeasPointUpRButton.SmallImage")));
			this.moveMeasPointUpRButton.Text = "Move up";
			this.moveMeasPointUpRButton.Click += new System.EventHandler(this.moveMeasPointUpRButton_Click);
			// 
			// moveMeasPointDownRButton
			// 
			this.moveMeasPointDownRButton.Name = HKeymoveMeasPointDownRButton;
			this.moveMeasPointDownRButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("moveMeasPointDownRButton.SmallImage")));
			this.moveMeasPointDownRButton.Text = "Move down";
			this.moveMeasPointDownRButton.Click += new System.EventHandler(this.moveMeasPointDownRButton_Click);
			// 
			// ghostRLabel
			// 
			this.ghostRLabel.Name = "ghostRLabel";
			this.ghostRLabel.Text = " ";
			// 
			// miscellaneousRGroup
			// 
			this.miscellaneousRGroup.Items.Add(this.dataLoggerGraphRButton);
			this.miscellaneousRGroup.Items.Add(this.errorGraphRButton);
			this.miscellaneousRGroup.Items.Add(this.flowGaugeRButton);
			this.miscellaneousRGroup.Name = HKeymiscellaneousRGroup;
			this.miscellaneousRGroup.Text = "Miscellaneous";
			// 
			// dataLoggerGraphRButton
			// 
			this.dataLoggerGraphRButton.Name = HKeydataLoggerGraphRButton;
			this.dataLoggerGraphRButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("dataLoggerGraphRButton.SmallImage")));
			this.dataLoggerGraphRButton.Text = "Data logger";
			this.dataLoggerGraphRButton.Click += new System.EventHandler(this.dataLoggerGraphRButton_Click);
			// 
			// errorGraphRButton
			// 
			this.errorGraphRButton.Name = HKeyerrorGraphRButton;
			this.errorGraphRButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("errorGraphRButton.SmallImage")));
			this.errorGraphRButton.Text = "Error graph";
			this.errorGraphRButton.Click += new System.EventHandler(this.errorGraphRButton_Click);
			// 
			// flowGaugeRButton
			// 
			this.flowGaugeRButton.Name = HKeyflowGaugeRButton;
			this.flowGaugeRButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("flowGaugeRButton.SmallImage")));
			this.flowGaugeRButton.Text = "Flow gauge";
			this.flowGaugeRButton.Click += new System.EventHandler(this.flowGaugeRButton_Click);
			// 
			// specialFunctionsRGroup
			// 
			this.specialFunctionsRGroup.Items.Add(this.sensorLinearizationManagerRButton);
			this.specialFunctionsRGroup.Name = HKeyspecialFunctionsRGroup;
			this.specialFunctionsRGroup.Text = "Special functions";
			// 
			// sensorLinearizationManagerRButton
			// 
			this.sensorLinearizationManagerRButton.LargeImage = global::BrivaNo.Properties.Resources.function32x32;
			this.sensorLinearizationManagerRButton.Name = HKeysensorLinearizationManagerRButton;
			this.sensorLinearizationManagerRButton.SmallImage = global::BrivaNo.Properties.Resources.function16x16;
			this.sensorLinearizationManagerRButton.Text = "Linearization Manager";
			this.sensorLinearizationManagerRButton.Click += new System.EventHandler(this.sensorLinearizationManagerRButton_Click);
			// 
			// ribbonTopToolBar1
			// 
			this.ribbonTopToolBar1.Name = "ribbonTopToolBar1";
			// 
			// appStatusBar
			// 
			this.appStatusBar.AutoSizeElement = C1.Framework.AutoSizeElement.Width;
			this.appStatusBar.LeftPaneItems.Add(this.autoSaveRToggleButton);
			this.appStatusBar.LeftPaneItems.Add(this.scaleComHistoryRButton);
			this.appStatusBar.LeftPaneItems.Add(this.showLogFileRButton);
			this.appStatusBar.LeftPaneItems.Add(this.ribbonSeparator4);
			this.appStatusBar.LeftPaneItems.Add(this.ZeroPhaseRLabel);
			this.appStatusBar.LeftPaneItems.Add(this.ZeroShiftRLabel);
			this.appStatusBar.LeftPaneItems.Add(this.CurrentOutRLabel);
			this.appStatusBar.LeftPaneItems.Add(this.TareMassRLabel);
			this.appStatusBar.LeftPaneItems.Add(this.MassRLabel);
			this.appStatusBar.Location = new System.Drawing.Point(0, 450);
			this.appStatusBar.Name = "appStatusBar";
			this.appStatusBar.RightPaneItems.Add(this.progressRLabel);
			this.appStatusBar.RightPaneItems.Add(this.progressRProgressBar);
			this.appStatusBar.Size = new System.Drawing.Size(632, 22);
			// 
			// autoSaveRToggleButton
			// 
			this.autoSaveRToggleButton.Name = HKeyautoSaveRToggleButton;
			this.autoSaveRToggleButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("autoSaveRToggleButton.SmallImage")));
			this.autoSaveRToggleButton.Text = "AutoSave results";
			this.autoSaveRToggleButton.Click += new System.EventHandler(this.autoSaveRToggleButton_Click);
			// 
			// scaleComHistoryRButton
			// 
			this.scaleComHistoryRButton.Name = HKeyscaleComHistoryRButton;
			this.scaleComHistoryRButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("scaleComHistoryRButton.SmallImage")));
			this.scaleComHistoryRButton.Click += new System.EventHandler(this.scaleComHistoryRButton_Click);
			// 
			// showLogFileRButton
			// 
			this.showLogFileRButton.Name = HKeyshowLogFileRButton;
			this.showLogFileRButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("showLogFileRButton.SmallImage")));
			this.showLogFileRButton.Text = "Open log file";
			this.showLogFileRButton.Click += new System.EventHandler(this.showLogFileRButton_Click);
			// 
			// ribbonSeparator4
			// 
			this.ribbonSeparator4.Name = "ribbonSeparator4";
			// 
			// ZeroPhaseRLabel
			// 
			this.ZeroPhaseRLabel.Name = HKeyZeroPhaseRLabel;
			this.ZeroPhaseRLabel.SmallImage = global::BrivaNo.Properties.Resources.infoZero;
			this.ZeroPhaseRLabel.Text = "Zero:";
			// 
			// ZeroShiftRLabel
			// 
			this.ZeroShiftRLabel.Name = HKeyZeroShiftRLabel;
			this.ZeroShiftRLabel.SmallImage = global::BrivaNo.Properties.Resources.infoPhaseShift;
			this.ZeroShiftRLabel.Text = "Zero shift:";
			// 
			// CurrentOutRLabel
			// 
			this.CurrentOutRLabel.Name = HKeyCurrentOutRLabel;
			this.CurrentOutRLabel.SmallImage = global::BrivaNo.Properties.Resources.infoCurrentOut;
			this.CurrentOutRLabel.Text = "Current#1:";
			// 
			// TareMassRLabel
			// 
			this.TareMassRLabel.Name = HKeyTareMassRLabel;
			this.TareMassRLabel.SmallImage = global::BrivaNo.Properties.Resources.infoTare;
			this.TareMassRLabel.Text = "Tare:";
			// 
			// MassRLabel
			// 
			this.MassRLabel.Name = HKeyMassRLabel;
			this.MassRLabel.SmallImage = global::BrivaNo.Properties.Resources.InfoMass;
			this.MassRLabel.Text = "Mass:";
			// 
			// progressRLabel
			// 
			this.progressRLabel.Name = "progressRLabel";
			this.progressRLabel.Text = "Label";
			this.progressRLabel.Visible = false;
			// 
			// progressRProgressBar
			// 
			this.progressRProgressBar.Name = "progressRProgressBar";
			this.progressRProgressBar.Visible = false;
			this.progressRProgressBar.Width = 200;
			// 
			// appSizer
			// 
			this.appSizer.Controls.Add(this.logTextBox);
			this.appSizer.Controls.Add(this.fgMeasurements);
			this.appSizer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.appSizer.GridDefinition = "70.3583061889251:True:False;25.7328990228013:False:False;\t98.7341772151899:False:Fa" +
				"lse;";
			this.appSizer.Location = new System.Drawing.Point(0, 143);
			this.appSizer.Name = "appSizer";
			this.appSizer.Size = new System.Drawing.Size(632, 307);
			this.appSizer.TabIndex = 11;
			this.appSizer.Text = "c1Sizer1";
			// 
			// logTextBox
			// 
			this.logTextBox.Location = new System.Drawing.Point(4, 224);
			this.logTextBox.Multiline = true;
			this.logTextBox.Name = "logTextBox";
			this.logTextBox.ReadOnly = true;
			this.logTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.logTextBox.Size = new System.Drawing.Size(624, 79);
			this.logTextBox.TabIndex = 9;
			// 
			// fgMeasurements
			// 
			this.fgMeasurements.BackColor = System.Drawing.SystemColors.ControlDark;
			this.fgMeasurements.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.fgMeasurements.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			// 
			// fgMeasurements.Grid
			// 
			this.fgMeasurements.Grid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.fgMeasurements.Grid.AllowMerging = C1.Win.C1FlexGrid.AllowMergingEnum.Nodes;
			this.fgMeasurements.Grid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
			this.fgMeasurements.Grid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.None;
			this.fgMeasurements.Grid.ColumnInfo = "10,1,0,0,0,95,Columns:0{Width:19;}\t";
			this.fgMeasurements.Grid.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.fgMeasurements.Grid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
			this.fgMeasurements.Grid.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.fgMeasurements.Grid.Location = new System.Drawing.Point(0, 0);
			this.fgMeasurements.Grid.Name = "";
			this.fgMeasurements.Grid.Rows.DefaultSize = 19;
			this.fgMeasurements.Grid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
			this.fgMeasurements.Grid.ShowCursor = true;
			this.fgMeasurements.Grid.Size = new System.Drawing.Size(620, 212);
			this.fgMeasurements.Grid.StyleInfo = resources.GetString("fgMeasurements.Grid.StyleInfo");
			this.fgMeasurements.Grid.TabIndex = 1;
			this.fgMeasurements.Grid.Tree.Style = C1.Win.C1FlexGrid.TreeStyleFlags.Symbols;
			this.fgMeasurements.Grid.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.Office2010Blue;
			this.fgMeasurements.Grid.BeforeEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.fgMeasurements_Grid_BeforeEdit);
			this.fgMeasurements.Grid.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.fgMeasurements_Grid_AfterEdit);
			this.fgMeasurements.Grid.KeyDown += new System.Windows.Forms.KeyEventHandler(this.fgMeasurements_Grid_KeyDown);
			this.fgMeasurements.Grid.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.fgMeasurements_Grid_MouseDoubleClick);
			this.fgMeasurements.GroupMessage = "";
			this.fgMeasurements.Image = null;
			this.fgMeasurements.Location = new System.Drawing.Point(4, 4);
			this.fgMeasurements.Name = "fgMeasurements";
			this.fgMeasurements.ShowGroups = false;
			this.fgMeasurements.Size = new System.Drawing.Size(624, 216);
			this.fgMeasurements.TabIndex = 8;
			this.fgMeasurements.TabStop = false;
			// 
			// WSD9FormAutoCalibrator
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(246)))), ((int)(((byte)(246)))));
			this.ClientSize = new System.Drawing.Size(632, 472);
			this.Controls.Add(this.appSizer);
			this.Controls.Add(this.appStatusBar);
			this.Controls.Add(this.appRibbon);
			this.MinimumSize = new System.Drawing.Size(640, 480);
			this.Name = HSecForm;
			this.VisualStyleHolder = C1.Win.C1Ribbon.VisualStyle.Office2007Blue;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.WSD9FormAutoCalibrator_FormClosing);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.WSD9FormAutoCalibrator_FormClosed);
			this.Load += new System.EventHandler(this.WSD9FormAutoCalibrator_Load);
			((System.ComponentModel.ISupportInitialize)(this.appRibbon)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.appStatusBar)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.appSizer)).EndInit();
			this.appSizer.ResumeLayout(false);
			this.appSizer.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.fgMeasurements.Grid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.fgMeasurements)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

}
	}
}
