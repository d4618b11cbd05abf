/*
 * Hosts two charts of logged transmitter readings, with a docking panel holding legends,
 * statistics, graph options and a scale editor, and drives them from a sampling timer. Initialize
 * sets the globals, builds the series and hooks the events. On each timer tick RefreshItemList
 * sends one asynchronous read per item, and OnUpdateReadComplete appends every answer to both
 * charts and closes the sample once all items have answered. Color, margin and unit changes made
 * on one chart are copied to the other. Graphs are saved as chart XML plus item list and options,
 * with an optional text backup of the samples.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Windows.Forms;
using System.Windows;

using C1.Win.C1Chart;
using C1.Win.C1FlexGrid;
using C1.Win.C1FlexGrid.ImportExport;

using TelsaVan;
using SolsaVio;

namespace BrateTra {
   public partial class lsDualGraph : UserControl {
      /// <summary>
      /// Starts as GraphOptions(null). Initialize replaces it after CreateGraph has run, and
      /// OpenGraphV9File replaces it with options read from the loaded XML, so anything that reads
      /// Options before Initialize sees the initial instance.
      /// </summary>
      private GraphOptions mOptions = new GraphOptions(null);
      /// <summary>
      /// Numbers generated untitled file names. CreateGraphTitle and CreateNewBackupFile increment
      /// it only when ItemList.FileName is empty, so each name they generate gets a new number.
      /// </summary>
      private int mUnitledCounter;
      /// <summary>
      /// Backing field of the ItemList property; both names refer to the same list object.
      /// </summary>
      public WSD9ItemList mItemList = new WSD9ItemList(null);

      /// <summary>
      /// Localizer section used by GetText(key) and by every direct Globals.Localizer.GetText call
      /// in this control.
      /// </summary>
      const string HSecGraph = "DualGraphForm";
      const string HkeyFormTitle = "formTitle";
      const string HKEY_STATISTICS_PANEL = "StatisticsPanel";
      const string HKEY_AUTOHIDING = "AutoHiding";
      const string HKEY_DOCKINGTAB_WIDTH = "DockingTabWidth";
      /// <summary>
      /// Lower bound applied to the explorer tab width by DockingTab_SizeChanged.
      /// </summary>
      private const int MIN_DOCKINGTAB_WIDTH = 200;
      /// <summary>
      /// Width kept free for the charts: DockingTab_SizeChanged caps the explorer at this.Width
      /// minus this value.
      /// </summary>
      private const int MIN_GRAPH_WIDTH = 300;

      const string HkeysavePFTitle = "savePFTitle";
      const string HkeyopenPFTitle = "openPFTitle";
      const string HkeyexportPFTitle = "exportPFTitle";
      const string HkeytxtChangedSaveIt = "txtChangedSaveIt";
      const string HkeyfilterGraphFiles = "filterGraphFiles";
      const string HkeyfilterGraphExportFiles = "filterGraphExportFiles";
      const string HkeytxtNextSampleAt = "txtNextSampleAt";
      const string HkeytxtTimeAxis = "txtTimeAxis";
      const string HkeytxtDataViewTimeAxis = "txtDataViewTimeAxis";
      const string HkeytxtDataViewTimeUnit = "txtDataViewTimeUnit";
      const string HkeytxtDataViewSample = "txtDataViewSample";
      const string HkeyerrUnkownItemAndTxm = "errUnkownItemAndTxm";
      const string HkeyfrmstrTxmItemUnit = "HkeyfrmstrTxmItemUnit";
      const string HkeytipGraphTransform = "tipGraphTransform";
      const string HkeytipLabel = "tipLabel";
      const string HkeytipGraphHeader1 = "tipGraphHeader1";
      const string HkeytipGraphText1 = "tipGraphText1";
      const string HkeytipGraphHeader2 = "tipGraphHeader2";
      const string HkeytipGraphText2 = "tipGraphText2";
      const string HkeytipGraphHeader3 = "tipGraphHeader3";
      const string HkeytipGraphText3 = "tipGraphText3";
      const string HkeytipGraphHeader4 = "tipGraphHeader4";
      const string HkeytipGraphText4 = "tipGraphText4";
      const string HkeytxtUntitled = "txtUntitled";
      const string HkeyrepDialogTitle = "repDialogTitle";
      const string HkeytxtStopLoggerToEditItemList = "txtStopLoggerToEditItemList";

      const string HkeydtpageAxesText = "dtpageAxesText";
      const string HkeydtpageAxesCaptionText = "dtpageAxesCaptionText";
      const string HkeydtpageStatisticsText = "dtpageStatisticsText";
      const string HkeydtpageStatisticsCaptionText = "dtpageStatisticsCaptionText";
      const string HkeydtpageOptionsText = "dtpageOptionsText";
      const string HkeydtpageOptionsCaptionText = "dtpageOptionsCaptionText";
      const string HkeylblGraphTitle = "lblGraphTitle";
      const string HkeylblGraphNote = "lblGraphNote";
      const string HKeylnkItemList = "lnkItemList";

      const string HkeydpageScaleText = "dpageScaleText";
      const string HkeydpageScaleCaptionText = "dpageScaleCaptionText";
      const string HkeyerrWriteProtected = "errWriteProtected";
      const string HkeyerrTxmNotInstalled = "errTxmNotInstalled";
      const string HkeylblAxisXUnit = "lblAxisXUnit";

      const string HkeyTimeUnit0 = "txtTimeUnit0";
      const string HkeyTimeUnit1 = "txtTimeUnit1";
      const string HkeyTimeUnit2 = "txtTimeUnit2";
      const string HkeyTimeUnit3 = "txtTimeUnit3";

      const string HkeyDataViewTimeUnit0 = "txtDataViewTimeUnit0";
      const string HkeyDataViewTimeUnit1 = "txtDataViewTimeUnit1";
      const string HkeyDataViewTimeUnit2 = "txtDataViewTimeUnit2";
      const string HkeyDataViewTimeUnit3 = "txtDataViewTimeUnit3";
      const string HkeytxtUnitConversion = "txtUnitConversion";
      const string HkeytxtDataViewProgress = "txtDataViewProgress";

      private const int POINT_INCREMENT = 32;

      /// <summary>
      /// Per-request context for one item's read. RefreshItemList stores an instance in
      /// Item.TagGraph before the read, and OnUpdateReadComplete reads it back to learn which
      /// sample and which series the answer belongs to.
      /// </summary>
      public class GraphSampleItem {
         public GraphSampleItem(float time, float sampleCounter, WSD9ItemListElement itemListElement) {
            SampleCounter = sampleCounter;
            Time = time;
            ItemListElement = itemListElement;
         }

         /// <summary>
         /// Sample number at the moment the read was sent, so a late answer is still plotted at the
         /// sample it was requested for.
         /// </summary>
         public float SampleCounter { get; set; }
         /// <summary>
         /// Elapsed logging time in seconds when the read was sent, as accumulated by
         /// RefreshItemList.
         /// </summary>
         public float Time { get; set; }
         public WSD9ItemListElement ItemListElement { get; set; }
         public object Tag { get; set; }
      }

      public delegate void OnCloseEventHandler(object sender, EventArgs e);
      /// <summary>
      /// Raised by DlogTimer_OnClose only when ClosingMe is set, which happens when CanClose defers
      /// closing because sampling is running.
      /// </summary>
      public event OnCloseEventHandler OnClose;

      //--------------------------
      //- Constructor
      //--------------------------
      public lsDualGraph() {
         InitializeComponent();
      }

#pragma warning disable IDE1006 // Naming Styles
      private void DualGraph_Load(object sender, EventArgs e) {
         // Clears the flag that Initialize also sets and clears, so handlers gated on FormLoad
         // begin reacting once the control has loaded.
         FormLoad = false;
      }
#pragma warning restore IDE1006 // Naming Styles

      //--------------------------
      //- Class init & close
      //--------------------------
      public void Initialize(WSD9Settings settings, WSD9Localizer localizer,
                             WSD9Transmitters transmitters, string graphLayoutFile,
                             C1.Win.C1Ribbon.VisualStyle VisualStyle,
                             string graphReportDefFileName, WSD9ItemList itemList) {
         // The globals are set first because SetLanguage, CreateGraph and the text lookups below
         // read Globals.Localizer and Globals.Settings.
         Globals.Settings = settings;
         Globals.Localizer = localizer;
         Globals.Transmitters = transmitters;
         Globals.GraphLayoutFileName = graphLayoutFile;
         Globals.VisualStyle = VisualStyle;
         Globals.GraphReportDefFileName = graphReportDefFileName;

         // FormLoad stays true until the end of this method. That keeps txtGraphTitle_TextChanged,
         // txtGraphNote_TextChanged, cmbAxisXUnit_ChangeCommitted and SetGraphMode from acting on
         // the state that is being built here.
         FormLoad = true;
         ItsMe = false;

         // Keeps the result of Clone, not the list the caller passed. FixDefaultAxis then makes
         // sure each chart shows at least one item on its Y1 axis.
         ItemList = itemList.Clone();
         FixDefaultAxis(ItemList);

         grGraph1.ItemList = ItemList;
         grGraph2.ItemList = ItemList;

         // Both charts share one item list. GraphType tells each lsGraph which visibility setting
         // it follows: Primary follows VisibilityChart1 and Secondary follows VisibilityChart2, as
         // ShowGraphFromFile shows.
         grGraph1.GraphType = lsGraph.GraphTypeEnum.Primary;
         grGraph2.GraphType = lsGraph.GraphTypeEnum.Secondary;

         grGraph1.DockingTab = dtabExplorer;
         grGraph2.DockingTab = dtabExplorer;

         // Each chart's handler applies the change to the other chart, so the two charts keep
         // matching series colors, chart colors and margins. Close and CanClose unhook these same
         // handlers.
         grGraph1.OnAxisColorChanged += grGraph1_OnAxisColorChanged;
         grGraph2.OnAxisColorChanged += grGraph2_OnAxisColorChanged;

         grGraph1.OnChartColorsChanged += grGraph1_OnChartColorsChanged;
         grGraph2.OnChartColorsChanged += grGraph2_OnChartColorsChanged;

         grGraph1.OnGraphReset += grGraph1_OnGraphReset;
         grGraph2.OnGraphReset += grGraph2_OnGraphReset;

         grGraph1.OnGraphSyncRequest += grGraph1_OnGraphSyncRequest;
         grGraph2.OnGraphSyncRequest += grGraph2_OnGraphSyncRequest;

         grGraph1.OnYUnitChanged += GrGraph1_OnYUnitChanged;
         grGraph2.OnYUnitChanged += GrGraph2_OnYUnitChanged;

         // The timer wrapper drives tmrSampling, which the designer sets to a 333 ms interval. Its
         // OnSampling event is the entry point of every sample.
         DlogTimer = new WSD9Timer(tmrSampling, "DataLoggerTimer");

         DlogTimer.OnCountinue += DlogTimer_OnCountinue;
         DlogTimer.OnPause += DlogTimer_OnPause;
         DlogTimer.OnSampling += DlogTimer_OnSampling;
         DlogTimer.OnStart += DlogTimer_OnStart;
         DlogTimer.OnStop += DlogTimer_OnStop;
         DlogTimer.OnClose += DlogTimer_OnClose;

         // Milliseconds. ShowGrapWizard later resets it from ItemList.SampleTime.
         RefreshTime = 1000;

         SetLanguage();
         // CreateGraph runs before Options is replaced on the next line, so the axis titles it
         // builds use the unit from the initial options.
         CreateGraph(ItemList);
         Options = new GraphOptions(this);

         // The scale editor receives the X and Y axes of both charts plus the options. OpenGraph
         // calls this again after loading, because loading replaces the charts' axis settings.
         asEditor.Initialize(grGraph1.Chart.ChartArea.AxisX,
                             grGraph2.Chart.ChartArea.AxisX,
                             grGraph1.Chart.ChartArea.AxisY,
                             grGraph2.Chart.ChartArea.AxisY,
                             Options);

         CreateAxisXUnitsComboBox();

         AutoSaveTimeOut = TimeSpan.FromSeconds(60.0);
         AutoSaveIconTime = TimeSpan.FromSeconds(5.0);

         // Cleared after setup so that building the graph does not count as an unsaved change.
         // AutoStart then sets it again, because starting the logger resets the data.
         Changed = false;

         if (ItemList.AutoStart) {
            LoggerStart();
            Changed = true;
         }

         FormLoad = false;
      }

      /// <summary>
      /// Removes each item from its transmitter's command queue, but only when that queue is not
      /// empty, and then unhooks every timer and chart handler that Initialize attached.
      /// </summary>
      public void Close() {
         IWSD9Transmitter txm = null;
         foreach (WSD9ItemListElement element in ItemList) {
            txm = element.Transmitter;

            if (txm != null && txm.ComServer != null) {
               if (txm.ComServer.CommandFIFO.Count > 0) {
                  txm.ComServer.Remove(txm, element.Item);
               }
            }
         }

         DlogTimer.OnCountinue -= DlogTimer_OnCountinue;
         DlogTimer.OnPause -= DlogTimer_OnPause;
         DlogTimer.OnSampling -= DlogTimer_OnSampling;
         DlogTimer.OnStart -= DlogTimer_OnStart;
         DlogTimer.OnStop -= DlogTimer_OnStop;
         DlogTimer.OnClose -= DlogTimer_OnClose;

         grGraph1.OnAxisColorChanged -= grGraph1_OnAxisColorChanged;
         grGraph2.OnAxisColorChanged -= grGraph2_OnAxisColorChanged;

         grGraph1.OnChartColorsChanged -= grGraph1_OnChartColorsChanged;
         grGraph2.OnChartColorsChanged -= grGraph2_OnChartColorsChanged;

         grGraph1.OnGraphReset -= grGraph1_OnGraphReset;
         grGraph2.OnGraphReset -= grGraph2_OnGraphReset;

         grGraph1.OnGraphSyncRequest -= grGraph1_OnGraphSyncRequest;
         grGraph2.OnGraphSyncRequest -= grGraph2_OnGraphSyncRequest;
      }

      //--------------------------
      //- Class methods
      //--------------------------
      string GetText(string key) {
         // Looks a key up in this control's section. GetTextApp uses the Application section, and
         // the two-argument overload takes any section.
         return Globals.Localizer.GetText(HSecGraph, key);
      }

      string GetTextApp(string key) {
         return Globals.Localizer.GetText("Application", key);
      }

      string GetText(string section, string key) {
         return Globals.Localizer.GetText(section, key);
      }

      /// <summary>
      /// Applies the localized tab captions and labels. It also rebuilds the tip tooltip and the
      /// control's Text, which CreateGraphTitle derives from the file name.
      /// </summary>
      void SetLanguage() {
         dtpageAxes.Text = Globals.Localizer.GetText(HSecGraph, HkeydtpageAxesText);
         dtpageAxes.CaptionText = Globals.Localizer.GetText(HSecGraph, HkeydtpageAxesCaptionText);
         dtpageStatistics.Text = Globals.Localizer.GetText(HSecGraph, HkeydtpageStatisticsText);
         dtpageStatistics.CaptionText = Globals.Localizer.GetText(HSecGraph, HkeydtpageStatisticsCaptionText);
         dtpageOptions.Text = Globals.Localizer.GetText(HSecGraph, HkeydtpageOptionsText);
         dtpageOptions.CaptionText = Globals.Localizer.GetText(HSecGraph, HkeydtpageOptionsCaptionText);

         lblGraphTitle.Text = Globals.Localizer.GetText(HSecGraph, HkeylblGraphTitle);
         lblGraphNote.Text = Globals.Localizer.GetText(HSecGraph, HkeylblGraphNote);
         lnkItemList.Text = Globals.Localizer.GetText(HSecGraph, HKeylnkItemList);

         dtpageScale.Text = Globals.Localizer.GetText(HSecGraph, HkeydpageScaleText);
         dtpageScale.CaptionText = Globals.Localizer.GetText(HSecGraph, HkeydpageScaleText);

         ShowGraphTransformTip();
         CreateGraphTitle();
      }

      public void SetGraphMode(WSD9ItemList.GraphModeEnum mode) {
         // Does nothing during Initialize or while the scale editor has no axes yet, because the
         // switch below shows or hides the editor's axis controls.
         if (FormLoad) { return; }
         if (asEditor == null || asEditor.AxisX1 == null || asEditor.AxisX2 == null || asEditor.AxisY1 == null || asEditor.AxisY2 == null) {
            return;
         }
         asEditor.AxisX1.Visible = true;

         switch (mode) {
            // DualGraph shows both charts, each in its own sizer row, with its own legend and
            // statistics grid.
            case WSD9ItemList.GraphModeEnum.DualGraph:
               grdDataView.Visible = false;

               grGraph1.Visible = true;
               grGraph1.CreateGraph();
               grGraph1.Height = (int)sizerGraph.Grid.Rows[0].Size;

               // Legend and statistics heights come from the sizer grid rows. In sizerStatistics,
               // rows 0 and 2 hold the combo boxes and rows 1 and 3 hold the statistics grids, so
               // dual mode gives each grid its own row.
               fgLegend1.Height = (int)sizerAxes.Grid.Rows[0].Size;
               fgLegend1.Visible = true;
               cmbYaxes1.Visible = true;

               fgStatistics1.Height = (int)sizerStatistics.Grid.Rows[1].Size;
               fgStatistics1.Visible = true;

               grGraph2.Visible = true;
               grGraph2.CreateGraph();
               grGraph2.Height = (int)sizerGraph.Grid.Rows[1].Size;

               fgLegend2.Height = (int)sizerAxes.Grid.Rows[1].Size;
               fgLegend2.Visible = true;
               cmbYaxes2.Visible = true;

               fgStatistics2.Height = (int)sizerStatistics.Grid.Rows[3].Size;
               fgStatistics2.Visible = true;

               asEditor.AxisY1.Visible = true;
               asEditor.AxisY2.Visible = true;
               break;
            case WSD9ItemList.GraphModeEnum.DataView:
               // DataView only shows the grid and fills it from graph 1's series; chart visibility
               // is left as it was. SynchronizeXAxes below still runs in this mode.
               grdDataView.Visible = true;
               ShowDataView(grdDataView);
               break;
            case WSD9ItemList.GraphModeEnum.SingleGraph:
            default:
               grdDataView.Visible = false;

               grGraph1.Visible = true;
               grGraph1.CreateGraph();
               // In single mode chart 1 takes the whole client height, and legend 1 and statistics
               // grid 1 each cover both of their rows: rows 0 and 1 of sizerAxes, and rows 1 and 3
               // of sizerStatistics.
               grGraph1.Height = sizerGraph.ClientSize.Height;

               fgLegend1.Height = (int)sizerAxes.Grid.Rows[0].Size + (int)sizerAxes.Grid.Rows[1].Size;
               fgLegend1.Visible = true;
               cmbYaxes1.Visible = true;

               fgStatistics1.Height = (int)sizerStatistics.Grid.Rows[1].Size + (int)sizerStatistics.Grid.Rows[3].Size;
               fgStatistics1.Visible = true;

               grGraph2.Visible = false;

               fgLegend2.Visible = false;
               cmbYaxes2.Visible = false;

               fgStatistics2.Visible = false;

               asEditor.AxisY1.Visible = true;
               asEditor.AxisY2.Visible = false;
               break;
         }
         // Aligns the plot areas once both charts are laid out. Axis titles are then rebuilt for
         // chart 2 only when it is visible.
         SynchronizeXAxes();

         grGraph1.CreateAxisTitles();
         if (grGraph2.Visible) {
            grGraph2.CreateAxisTitles();
         }
      }

      /// <summary>
      /// Makes sure each chart shows at least one item on Y1. A single item is forced onto Y1 in
      /// both charts. For example, with three items all Hidden on chart 2, the first item becomes
      /// ShowOnY1 on chart 2, and chart 1 is left alone if any of its items is already on Y1.
      /// </summary>
      void FixDefaultAxis(WSD9ItemList list) {
         if (list == null || list.Count == 0) { return; }
         if (list.Count == 1) {
            list[0].VisibilityChart1 = WSD9ItemListElement.VisibilityEnum.ShowOnY1;
            list[0].VisibilityChart2 = WSD9ItemListElement.VisibilityEnum.ShowOnY1;
            return;
         }
         bool y1 = false;
         foreach (WSD9ItemListElement ele in list) {
            if (ele.VisibilityChart1 == WSD9ItemListElement.VisibilityEnum.ShowOnY1) { y1 = true; }
         }
         if (! y1) { list[0].VisibilityChart1 = WSD9ItemListElement.VisibilityEnum.ShowOnY1; }

         y1 = false;
         foreach (WSD9ItemListElement ele in list) {
            if (ele.VisibilityChart2 == WSD9ItemListElement.VisibilityEnum.ShowOnY1) { y1 = true; }
         }
         if (!y1) { list[0].VisibilityChart2 = WSD9ItemListElement.VisibilityEnum.ShowOnY1; }
      }

      /// <summary>
      /// Builds the status-bar tip tooltip by appending four header and text pairs in order, with
      /// no separators added between them; any spacing has to be in the localized strings.
      /// </summary>
      void ShowGraphTransformTip() {
         StringBuilder str = new StringBuilder();
         str.Append(Globals.Localizer.GetText(HSecGraph, HkeytipGraphHeader1 ));
         str.Append(Globals.Localizer.GetText(HSecGraph, HkeytipGraphText1));
         str.Append(Globals.Localizer.GetText(HSecGraph, HkeytipGraphHeader2));
         str.Append(Globals.Localizer.GetText(HSecGraph, HkeytipGraphText2));
         str.Append(Globals.Localizer.GetText(HSecGraph, HkeytipGraphHeader3));
         str.Append(Globals.Localizer.GetText(HSecGraph, HkeytipGraphText3));
         str.Append(Globals.Localizer.GetText(HSecGraph, HkeytipGraphHeader4));
         str.Append(Globals.Localizer.GetText(HSecGraph, HkeytipGraphText4));

         rlblTip.Text = Globals.Localizer.GetText(HSecGraph, HkeytipLabel);
         rlblTip.ToolTip = str.ToString();
      }

      public void SynchronizeXAxes() {
         RepaintGraphs(false);
         // Both margins are reset to 10 first, so each call measures from the same start and does
         // not add onto earlier adjustments.
         grGraph1.Chart.ChartArea.Margins.SetMargins(10, 10, 10, 10);
         grGraph2.Chart.ChartArea.Margins.SetMargins(10, 10, 10, 10);

         // This section does nothing. It is only to update the chart rect
         System.Drawing.Image img = grGraph1.Chart.GetImage();
         if (img != null) { img.Dispose(); }
         img = grGraph2.Chart.GetImage();
         if (img != null) { img.Dispose(); }

         // To get the bound rect of axis x
         Rectangle rect1 = grGraph1.Chart.ChartArea.AxisX.GetAxisRect();
         Rectangle rect2 = grGraph2.Chart.ChartArea.AxisX.GetAxisRect();

         // Widens the margin of the chart whose axis starts further left, so both X axes start at
         // the same pixel. For example, rect1.Left 60 and rect2.Left 45 give a delta of 15, and
         // chart 2's left margin becomes 10 + 15 = 25.
         int deltaLeft = rect1.Left - rect2.Left;
         if (deltaLeft > 0) {
            grGraph2.Chart.ChartArea.Margins.Left = grGraph2.Chart.ChartArea.Margins.Left + deltaLeft;
         } else if (deltaLeft < 0) {
            grGraph1.Chart.ChartArea.Margins.Left = grGraph1.Chart.ChartArea.Margins.Left - deltaLeft;
         }

         // The right edges are matched the same way. For example, rect1.Right 350 and rect2.Right
         // 340 give 10, so chart 1's right margin grows to 20 and its axis ends where chart 2's
         // does.
         int deltaRight = rect1.Right - rect2.Right;
         if (deltaRight > 0) {
            grGraph1.Chart.ChartArea.Margins.Right = grGraph1.Chart.ChartArea.Margins.Right + deltaRight;
         } else if (deltaRight < 0) {
            grGraph2.Chart.ChartArea.Margins.Right = grGraph2.Chart.ChartArea.Margins.Right - deltaRight;
         }
         RepaintGraphs(true);
      }

      /// <summary>
      /// ChangeAxisColor copies an element's pen color to the matching group-0 (Y1) and group-1 (Y2)
      /// series of the given graph. It returns false when the element's Index is outside that graph's
      /// series list.
      /// </summary>
      bool ChangeAxisColor(lsGraph graph, WSD9ItemListElement element) {
         bool procced = false;
         if (graph == null || element == null) { return procced;  }

         ChartDataSeriesCollection ds = graph.Chart.ChartGroups.Group0.ChartData.SeriesList;
         if (element.Index > -1 && element.Index < ds.Count) {
            procced = true;
            ds[element.Index].LineStyle.Color = element.PenColor;
            graph.Chart.ChartGroups.Group1.ChartData.SeriesList[element.Index].LineStyle.Color = element.PenColor;
            graph.UpdateControlPanel();
         }
         return procced;
      }

      /// <summary>
      /// false suspends painting on both charts and true resumes it. Callers wrap multi-step
      /// changes between the two calls. Stacking is turned off first on every call.
      /// </summary>
      public void RepaintGraphs(bool repaint) {
         FixStackedChart(grGraph1);
         FixStackedChart(grGraph2);
         grGraph1.Chart.Repaint = repaint;
         grGraph2.Chart.Repaint = repaint;
      }

      public bool FixStackedChart(lsGraph graph) {
         bool changed = false;
         // Only group 0 is checked. The result tells the caller whether stacking had to be turned
         // off.
         if (graph.Chart.ChartGroups[0].Stacked) {
            changed = true;
            graph.Chart.ChartGroups[0].Stacked = false;
         }
         return changed;
      }

      /// <summary>
      /// Copies the background, axis and grid colors from the event onto the target chart with
      /// painting suspended. It returns true for any non-null graph.
      /// </summary>
      bool ChangeChartColors(lsGraph graph, lsGraph.lsGraphChartColorsEventArgs e) {
         bool procced = false;
         if (graph == null) { return procced; }

         RepaintGraphs(false);

         graph.Chart.ChartArea.Style.BackColor = e.ChartBackground;
         graph.Chart.ChartArea.AxisX.ForeColor = e.AxisX;
         graph.Chart.ChartArea.AxisY.ForeColor = e.AxisY;
         graph.Chart.ChartArea.AxisX.GridMajor.Color = e.Grid;
         graph.Chart.ChartArea.AxisX.GridMinor.Color = e.Grid;
         graph.Chart.ChartArea.AxisY.GridMajor.Color = e.Grid;
         graph.Chart.ChartArea.AxisY.GridMinor.Color = e.Grid;

         graph.ChartColorsRedrawGrid();

         RepaintGraphs(true);
         procced = true;
         return procced;
      }

      public bool RestoreDockingTabLayout(Form form, string fileName) {
         bool procced = false;
         if (File.Exists(fileName)) {
            try {
               // Change the attribute of the files to read-write existing files
               if (File.Exists(fileName)) {
                  // Setting the attributes to Archive alone replaces them all and so clears
                  // ReadOnly before the layout is read. Any exception is swallowed and reported as
                  // false.
                  if ((File.GetAttributes(fileName) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly) {
                     File.SetAttributes(fileName, FileAttributes.Archive);
                  }
                  C1.Win.C1Command.C1DockingTab.RestoreLayout(form, fileName);
               }
               procced = true;
            } catch {
               procced = false;
            }
         }
         return procced;
      }

      /// <summary>
      /// Any existing file is deleted first, with ReadOnly cleared beforehand, so the saved layout
      /// never merges with an older one. Errors give false and show no message.
      /// </summary>
      public bool SaveDockingTabLayout(Form form, string fileName) {
         bool procced = false;
         try {
            if (File.Exists(fileName)) {
               // Change the attribute of the files to read-write existing files
               if ((File.GetAttributes(fileName) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly) {
                  File.SetAttributes(fileName, FileAttributes.Archive);
               }
               File.Delete(fileName);
            }

            C1.Win.C1Command.C1DockingTab.SaveLayout(form, fileName);
            procced = true;
         } catch {
            procced = false;
         }
         return procced;
      }

      /// <summary>
      /// Reapplies the window theme through the settings, then the localized texts, which also
      /// rebuilds the tip and the title.
      /// </summary>
      public void ChangeTheme() {
         Globals.Settings.SetWindowTheme(this);
         SetLanguage();
      }

      /// <summary>
      /// A return of true means "do not close now". This happens when the user cancels the save
      /// prompt or the save fails, and also when sampling is running. In that case ClosingMe is
      /// set, the timer is asked to shut down, and OnClose is raised later from DlogTimer_OnClose.
      /// </summary>
      public bool CanClose() {
         bool procced = false;

         // Once ClosingMe is set, any later call skips the prompt and drops to the cleanup below.
         // That is how the deferred close path finishes after the timer has shut down.
         if (!ClosingMe) {
            if (IsCloseCancelled(false)) {
               procced = true;
               ClosingMe = false;
            } else if (tmrSampling.Enabled) {
               procced = true;
               ClosingMe = true;
               // Sampling keeps running until the timer closes. DlogTimer_OnSampling sees
               // ClosingMe and disables tmrSampling instead of reading, and DlogTimer_OnClose then
               // raises OnClose.
               DlogTimer.ShotMeDown();
            } else {
               procced = false;
               ClosingMe = false;
            }
         } else {
            procced = false;
         }

         // Only when closing may go ahead now does the control drop pending transmitter commands
         // and unhook its handlers, the same cleanup as Close.
         if (! procced) {
            IWSD9Transmitter txm = null;
            foreach (WSD9ItemListElement element in ItemList) {
               txm = element.Transmitter;

               if (txm != null && txm.ComServer != null) {
                  if (txm.ComServer.CommandFIFO.Count > 0) {
                     txm.ComServer.Remove(txm, element.Item);
                  }
               }
            }

            DlogTimer.OnCountinue -= DlogTimer_OnCountinue;
            DlogTimer.OnPause -= DlogTimer_OnPause;
            DlogTimer.OnSampling -= DlogTimer_OnSampling;
            DlogTimer.OnStart -= DlogTimer_OnStart;
            DlogTimer.OnStop -= DlogTimer_OnStop;
            DlogTimer.OnClose -= DlogTimer_OnClose;

            grGraph1.OnAxisColorChanged -= grGraph1_OnAxisColorChanged;
            grGraph2.OnAxisColorChanged -= grGraph2_OnAxisColorChanged;

            grGraph1.OnChartColorsChanged -= grGraph1_OnChartColorsChanged;
            grGraph2.OnChartColorsChanged -= grGraph2_OnChartColorsChanged;

            grGraph1.OnGraphReset -= grGraph1_OnGraphReset;
            grGraph2.OnGraphReset -= grGraph2_OnGraphReset;

            grGraph1.OnGraphSyncRequest -= grGraph1_OnGraphSyncRequest;
            grGraph2.OnGraphSyncRequest -= grGraph2_OnGraphSyncRequest;
         }
         return procced;
      }

      void DlogTimer_OnStop(object sender, EventArgs e) {
         lblStatus.Text = string.Empty;
      }

      void DlogTimer_OnStart(object sender, EventArgs e) {
      }

      /// <summary>
      /// Each timer tick starts one sample unless a close is pending; in that case the timer is
      /// stopped and nothing is read.
      /// </summary>
      void DlogTimer_OnSampling(object sender, EventArgs e) {
         if (ClosingMe) {
            tmrSampling.Enabled = false;
            return;
         }
         RefreshItemList(ItemList);
      }

      void DlogTimer_OnPause(object sender, EventArgs e) {
      }

      void DlogTimer_OnCountinue(object sender, EventArgs e) {
      }

      void DlogTimer_OnClose(object sender, EventArgs e) {
         if (ClosingMe) {
            if (OnClose != null) {
               OnClose(this, new EventArgs());
            }
         }
      }

      void OnSending(object sender, WSD9TxmComEventArgs e) { }
      void OnSent(object sender, WSD9TxmComEventArgs e) { }
      void OnReceiving(object sender, WSD9TxmComEventArgs e) { }
      void OnReceived(object sender, WSD9TxmComEventArgs e) { }
      void OnNoAnswer(object sender, WSD9TxmComEventArgs e) { }
      void OnComError(object sender, WSD9TxmComEventArgs e) { }

      /// <summary>
      /// Each chart's change is applied to the other chart only; the chart that raised the event
      /// already carries the change.
      /// </summary>
      void grGraph1_OnAxisColorChanged(object sender, lsGraph.lsGraphAxisColorEventArgs e) {
         ChangeAxisColor(grGraph2, e.ItemListElement);
      }
      void grGraph2_OnAxisColorChanged(object sender, lsGraph.lsGraphAxisColorEventArgs e) {
         ChangeAxisColor(grGraph1, e.ItemListElement);
      }

      void grGraph1_OnChartColorsChanged(object sender, lsGraph.lsGraphChartColorsEventArgs e) {
         ChangeChartColors(grGraph2, e);
      }
      void grGraph2_OnChartColorsChanged(object sender, lsGraph.lsGraphChartColorsEventArgs e) {
         ChangeChartColors(grGraph1, e);
      }

      /// <summary>
      /// Either chart's reset re-measures and realigns both X axes.
      /// </summary>
      void grGraph1_OnGraphReset(object sender, EventArgs e) {
         SynchronizeXAxes();
      }
      void grGraph2_OnGraphReset(object sender, EventArgs e) {
         SynchronizeXAxes();
      }

      /// <summary>
      /// Unlike SynchronizeXAxes, a sync request only puts both margins back to 10 and does not
      /// measure or realign the axes.
      /// </summary>
      void grGraph1_OnGraphSyncRequest(object sender, EventArgs e) {
         RepaintGraphs(false);
         grGraph1.Chart.ChartArea.Margins.SetMargins(10, 10, 10, 10);
         grGraph2.Chart.ChartArea.Margins.SetMargins(10, 10, 10, 10);
         RepaintGraphs(true);
      }

      void grGraph2_OnGraphSyncRequest(object sender, EventArgs e) {
         RepaintGraphs(false);
         grGraph1.Chart.ChartArea.Margins.SetMargins(10, 10, 10, 10);
         grGraph2.Chart.ChartArea.Margins.SetMargins(10, 10, 10, 10);
         RepaintGraphs(true);
      }

      /// <summary>
      /// Both charts share one handler path: the conversion is applied to the item's series in both
      /// charts.
      /// </summary>
      private void GrGraph1_OnYUnitChanged(object sender, lsGraph.lsGraphYUnitEventArgs e) {
         ChangeAxisYUnits(e);
      }

      private void GrGraph2_OnYUnitChanged(object sender, lsGraph.lsGraphYUnitEventArgs e) {
         ChangeAxisYUnits(e);
      }

#pragma warning disable IDE1006 // Naming Styles
      private void DockingTab_SizeChanged(object sender, EventArgs e) {
         // Setting the width below raises SizeChanged again. ItsMe makes that nested call clear
         // the flag and return, so a clamp does not start a second pass.
         if (ItsMe) {
            ItsMe = false;
            return;
         }
         // The width is clamped only while the panel is pinned (not auto-hiding) and not during
         // load. With a 613-pixel control, widths above 313 are cut to 313 and widths below 200
         // are raised to 200.
         if (! FormLoad && ! dtabExplorer.AutoHiding) {
            if (dtabExplorer.Width < MIN_DOCKINGTAB_WIDTH) {
               ItsMe = true;
               dtabExplorer.Width = MIN_DOCKINGTAB_WIDTH;
            } else if (dtabExplorer.Width > this.Width - MIN_GRAPH_WIDTH) {
               ItsMe = true;
               dtabExplorer.Width = this.Width - MIN_GRAPH_WIDTH;
            }
         }
      }


      private void DockingTab_AutoHidingChanged(object sender, EventArgs e) {
      }
#pragma warning restore IDE1006 // Naming Styles

      private void lnkItemList_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
         EditItemList();
      }

#pragma warning disable IDE1006 // Naming Styles
      private void txtGraphTitle_TextChanged(object sender, EventArgs e) {
         // The trimmed text goes straight into ItemList. OpenGraph raises FormLoad while it fills
         // these boxes so that loading a file does not write back into the list.
         if (! FormLoad && ItemList != null) {
            ItemList.Title = txtGraphTitle.Text.Trim();
         }
      }

      private void txtGraphNote_TextChanged(object sender, EventArgs e) {
         if (!FormLoad && ItemList != null) {
            ItemList.Note = txtGraphNote.Text.Trim();
         }
      }
#pragma warning restore IDE1006 // Naming Styles

      private void grdDataView_AfterEdit(object sender, RowColEventArgs e) {
         // Fixed rows and the sample-number column are not editable. Column 1 is the time column
         // and columns from 2 on are items, as built by InitDataView.
         if (e.Row < grdDataView.Rows.Fixed || e.Col == 0) { e.Cancel = true; return; }
         try {
            ChartDataSeriesCollection dsGraph = Graph1.Chart.ChartGroups.Group0.ChartData.SeriesList;
            // Column 0 holds the 1-based sample number, so the series point index is that number
            // minus 1. For example, editing column 3 on the row for sample 5 sets point 4 of
            // series 1.
            int row = WSD9Utility.lsCInt(grdDataView.GetData(e.Row, 0).ToString()) - 1;
            int col = e.Col - 2;
            double value = WSD9Utility.lsCDbl(grdDataView.GetData(e.Row, e.Col).ToString());
            // A time edit, where col is -1, moves the X of that sample in every series of both
            // groups of chart 1. An item edit sets Y in group 0 of both charts at that series and
            // then rescales them.
            if (col < 0) {
               dsGraph = Graph1.Chart.ChartGroups.Group0.ChartData.SeriesList;
               foreach (ChartDataSeries ds in dsGraph) {
                  ds.X[row] = value;
               }

               dsGraph = Graph1.Chart.ChartGroups.Group1.ChartData.SeriesList;
               foreach (ChartDataSeries ds in dsGraph) {
                  ds.X[row] = value;
               }
            } else {
               dsGraph[col].Y[row] = value;
               dsGraph = Graph2.Chart.ChartGroups.Group0.ChartData.SeriesList;
               dsGraph[col].Y[row] = value;
               grGraph1.AutoScale(true);
               grGraph2.AutoScale(false);
               e.Cancel = false;
            }
         } catch (Exception xcp) {
            MessageBox.Show(xcp.Message, Globals.Localizer.GetText(HSecGraph, HkeysavePFTitle), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            e.Cancel = true;
         }
      }

#pragma warning disable IDE1006 // Naming Styles
      private void cmbAxisXUnit_ChangeCommitted(object sender, EventArgs e) {
         // Ignored while FormLoad is set. The combo box is populated with its selection set in
         // Initialize, and again after each file load.
         if (FormLoad) { return; }
         SaveAxisXUnit();
      }
#pragma warning restore IDE1006 // Naming Styles

      //--------------------------
      //- Class methods
      //--------------------------
      public WSD9ItemList ItemList {
         get { return mItemList; }
         set { mItemList = value; }
      }

      /// <summary>
      /// True, if data, graph format, or setting has been changed since last time file saved
      /// </summary>
      public bool Changed { get; set; }

      public bool ClosingMe { get; set; }

      /// <summary>
      /// Setting the mode stores it in the item list and then relayouts the charts, except in the
      /// designer.
      /// </summary>
      public WSD9ItemList.GraphModeEnum GraphMode {
         get { return ItemList.GraphMode; }
         set {
            ItemList.GraphMode = value;
            if (! DesignMode) {
               SetGraphMode(ItemList.GraphMode);
            }
         }
      }

      public lsGraph Graph1 {
         get { return grGraph1; }
      }

      public lsGraph Graph2 {
         get { return grGraph2; }
      }

      /// <summary>
      /// Set while the control, a file or a conversion is being set up, so handlers that would
      /// treat the change as a user edit stay quiet.
      /// </summary>
      bool FormLoad { get; set; }
      /// <summary>
      /// Re-entrancy flag for DockingTab_SizeChanged.
      /// </summary>
      bool ItsMe { get; set; }
      public GraphOptions Options {
         get { return mOptions; }
         set { mOptions = value; }
      }
      public lsAxisScale AxisEditor {
         get { return asEditor; }
      }

      /// <summary>
      /// True when CreateGraphTitle has generated an untitled file name. While it is set, SaveGraph
      /// goes to SaveGraphAs instead of writing to that name.
      /// </summary>
      bool NewGraph { get; set; }

      public WSD9Timer DlogTimer { get; set; }
      /// <summary>
      /// Number of completed samples. OnUpdateReadComplete increments it after the last item's
      /// answer, and OpenGraph seeds it from the loaded point count.
      /// </summary>
      float SampleCounter { get; set; }
      /// <summary>
      /// Environment.TickCount masked with Int32.MaxValue so the value is never negative;
      /// RefreshItemList subtracts it from the current tick to get elapsed time.
      /// </summary>
      int LastTickCount { get; set; }
      /// <summary>
      /// Elapsed logging time in seconds, summed tick by tick in RefreshItemList and reset to 0 by
      /// LoggerStart.
      /// </summary>
      float Time { get; set; }
      /// <summary>
      /// True from the moment a sample's reads are sent until the last answer arrives. While it is
      /// set, further ticks are skipped.
      /// </summary>
      bool Refreshing { get; set; }
      int RefreshTime { get; set; }
      /// <summary>
      /// Answers received so far for the current sample, compared with ItemList.Count to detect the
      /// end of the sample.
      /// </summary>
      int SampleItemCount { get; set; }

      TimeSpan AutoSaveTimeOut { get; set; }
      TimeSpan AutoSaveIconTime { get; set; }
      int AutoSaveLastTickCount { get; set; }
      public string BackupFileName { get; set; }

      public void ClearDataPoints() {
         // Only group 0 (the Y1 series) of each chart is cleared; group 1 is left as it is.
         grGraph1.Chart.ChartGroups[0].ChartData.SeriesList.Clear();
         grGraph2.Chart.ChartGroups[0].ChartData.SeriesList.Clear();
      }

      public bool SetBlackAndWhiteChart() {
         bool procced = true;
         // Uses & rather than &&, so both charts are recolored even when the first call fails.
         return procced & SetBlackAndWhiteChart(Graph1.Chart) & SetBlackAndWhiteChart(Graph2.Chart);
      }

      public bool SetBlackAndWhiteChart(C1Chart chart) {
         if(chart == null) { return false; }

         // White plot area with dark axes and light gray grids on all three axes.
         chart.ChartArea.Style.BackColor = Color.White;
         chart.BackColor = Color.Transparent;
         chart.ChartArea.AxisX.ForeColor =
         chart.ChartArea.AxisY.ForeColor =
         chart.ChartArea.AxisY2.ForeColor = SystemColors.ControlDarkDark;

         chart.ChartArea.AxisX.GridMajor.Color =
         chart.ChartArea.AxisX.GridMinor.Color =
         chart.ChartArea.AxisY.GridMajor.Color =
         chart.ChartArea.AxisY.GridMinor.Color =
         chart.ChartArea.AxisY2.GridMajor.Color =
         chart.ChartArea.AxisY2.GridMinor.Color = Color.LightGray;

         return true;
      }

      public bool OpenGraph(string fileName = "") {
         //=====================
         //- Open Grpah 
         // All fields of the live logger's graph will be effected
         //=====================
         bool procced = true;
         bool processOpenGraphFile = false;
         string fileNameToOpen = fileName;
         // With no name given, a dialog asks for a file and starts in the current graph's folder,
         // or in the settings folder when the graph has no file name yet. A name that is given
         // must exist.
         if (String.IsNullOrEmpty(fileName)) {
            OpenFileDialog openDlg = new OpenFileDialog();
            openDlg.Filter = Globals.Localizer.GetText(HSecGraph, HkeyfilterGraphFiles);
            openDlg.FilterIndex = 1;
            openDlg.Title = Globals.Localizer.GetText(HSecGraph, HkeyopenPFTitle);
            if (ItemList.FileName == string.Empty) {
               openDlg.InitialDirectory = Globals.Settings.AppFolderGraph;
            } else {
               openDlg.InitialDirectory = Path.GetDirectoryName(ItemList.FileName);
            }

            processOpenGraphFile = openDlg.ShowDialog() == DialogResult.OK;
            fileNameToOpen = openDlg.FileName;
            openDlg.Dispose();
         } else {
            processOpenGraphFile = File.Exists(fileNameToOpen);
         }
         if (processOpenGraphFile) {
            // Dispatches on the lower-cased extension: dlgx is read directly, dlg is converted by
            // GraphImport and then saved in the newer format through Save As, and dbck rebuilds
            // the data from a backup. Any other extension returns false before any state changes.
            if (Path.GetExtension(fileNameToOpen).ToLower().Trim() == String.Format(".{0}", "dlgx").ToLower().Trim()) {
               procced = OpenGraphV9File(fileNameToOpen);
            } else if (Path.GetExtension(fileNameToOpen).ToLower().Trim() == String.Format(".{0}", "dlg").ToLower().Trim()) {
               GraphImport import = new GraphImport();
               procced = import.Import(fileNameToOpen, this);
               if (procced) {
                  SaveGraphAs();
               }
            } else if (Path.GetExtension(fileNameToOpen).ToLower().Trim() == String.Format(".{0}", "dbck").ToLower().Trim()) {
               procced = OpenGraphBackupFile(fileNameToOpen);
            } else {
               return false;
            }
            // N of the first Y1 series is the number of loaded points, so a resumed logger
            // continues counting from there.
            ChartData ds = grGraph1.Chart.ChartGroups.Group0.ChartData;
            if (ds.SeriesList.Count > 0) {
               // Get sample counter for picking up sample point in auto scale
               SampleCounter = ds.SeriesList[0].PointData.Statistics.N;
            }
            // SetGraphMode rescales the charts, so it comes before the scale editor pushes the
            // file's axis options onto them.
            SetGraphMode(GraphMode);
            // Reinit scale editor
            asEditor.Initialize(grGraph1.Chart.ChartArea.AxisX,
                                grGraph2.Chart.ChartArea.AxisX,
                                grGraph1.Chart.ChartArea.AxisY,
                                grGraph2.Chart.ChartArea.AxisY,
                                Options);
            // The boxes show the file's note and title, which changes nothing.
            FormLoad = true;
            // FormLoad is raised around these two assignments so their TextChanged handlers do not
            // write back into ItemList.
            txtGraphNote.Text = ItemList.Note;
            txtGraphTitle.Text = ItemList.Title;
            FormLoad = false;
            NewGraph = false;
         } else {
            // A cancelled dialog or a missing file clears the file name, so a later
            // CreateGraphTitle generates a fresh untitled name.
            ItemList.FileName = string.Empty;
            procced = false;
         }
         return procced;
      }

      public bool OpenGraphV9File(string fileName) {
         bool procced = true;
         if (String.IsNullOrEmpty(fileName) || ! File.Exists(fileName)) { return false; }
         // The settings folder is updated before the file is checked, so it changes even when the
         // file is then rejected.
         Globals.Settings.AppFolderGraph = Path.GetDirectoryName(fileName);

         XmlDocument doc = new XmlDocument();
         // With no resolver, loading does not fetch external resources such as DTDs or entities
         // that the XML refers to.
         doc.XmlResolver = null;
         doc.Load(fileName);

         // Verify V9 object type
         if (doc.DocumentElement != null && !doc.DocumentElement.Name.Equals("Chart2DPropBag", StringComparison.CurrentCultureIgnoreCase)) {
            return false;
         }

         ItemList.Load(Globals.Transmitters, doc);
         ItemList.FileName = fileName;
         // An empty list after loading means no item could be matched to an available transmitter.
         // The user is warned and the load stops, although FileName has already been set.
         if (ItemList.Count == 0) {
            HtmlMessageBox htmlMessageBox = new HtmlMessageBox(Globals.Localizer.GetText("Application", "butMsgBoxButtonNames"));
            string msg = GetText(HkeyerrTxmNotInstalled);
            htmlMessageBox.Show(this, string.Format(msg, fileName), Globals.Localizer.GetText(HSecGraph, HkeyFormTitle), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return false;
         }

         Options = new GraphOptions(doc, this);

         CreateGraphTitle();

         // Both charts are always loaded from the file. Only DualGraph mode leaves the second chart
         // visible.
         switch (ItemList.GraphMode) {
            case WSD9ItemList.GraphModeEnum.DualGraph:
               grGraph1.Visible = true;
               procced = procced & ShowGraphFromFile(grGraph1, ItemList.FileName);
               grGraph2.Visible = true;
               procced = procced & ShowGraphFromFile(grGraph2, ItemList.FileName);
               break;
            case WSD9ItemList.GraphModeEnum.SingleGraph:
            case WSD9ItemList.GraphModeEnum.DataView:
            default:
               grGraph1.Visible = true;
               grGraph2.Visible = false;
               procced = procced & ShowGraphFromFile(grGraph1, ItemList.FileName);
               procced = procced & ShowGraphFromFile(grGraph2, ItemList.FileName);
               break;
         }
         if (procced) { NewGraph = false; }
         return procced;
      }

      private bool ShowGraphFromFile(lsGraph graph, string fileName) {
         bool procced = false;
         if (graph == null || String.IsNullOrEmpty(fileName)) { return procced;  }

         try {
            RepaintGraphs(false);
            C1Chart chart = graph.Chart;
            // FormLoad on the graph is held true while its series are replaced, and reset to false
            // before the repaint.
            graph.FormLoad = true;
            chart.LoadChartFromFile(fileName);

            // Add more Y variables to chart in right axis (deleted in saving process)
            chart.ChartGroups.Group1.ChartData.SeriesList.Clear();
            for (int i = 0; i < chart.ChartGroups.Group0.ChartData.SeriesList.Count; i++) {
               ChartDataSeries ds = chart.ChartGroups.Group0.ChartData.SeriesList[i];
               ChartDataSeries dsY2 = chart.ChartGroups.Group1.ChartData.SeriesList.AddNewSeries();
               dsY2.X.CopyDataIn(ds.X.CopyDataOut());
               dsY2.Y.CopyDataIn(ds.Y.CopyDataOut());
               dsY2.Label = ds.Label;
               dsY2.LineStyle = ds.LineStyle;
               dsY2.SymbolStyle = ds.SymbolStyle;
            }

            // Update directory name in app settings
            Globals.Settings.AppFolderGraph = Path.GetDirectoryName(fileName);
            // Series are addressed by each element's Index, so the item list must line up with the
            // series order in the file. Group 0 is the Y1 axis and group 1 the Y2 axis, and the
            // element's visibility for this chart decides which one is displayed.
            foreach (WSD9ItemListElement eles in ItemList) {
               ChartDataSeries dsGraphY1 = chart.ChartGroups.Group0.ChartData.SeriesList[eles.Index];
               ChartDataSeries dsGraphY2 = chart.ChartGroups.Group1.ChartData.SeriesList[eles.Index];
               switch (graph.GraphType) {
                  case lsGraph.GraphTypeEnum.Primary:
                     // Restor other fields
                     eles.PenColor = dsGraphY1.LineStyle.Color;
                     switch (eles.VisibilityChart1) {
                        case WSD9ItemListElement.VisibilityEnum.ShowOnY1:
                           dsGraphY1.Display = SeriesDisplayEnum.Shown;
                           dsGraphY2.Display = SeriesDisplayEnum.NotAvailable;
                           break;
                        case WSD9ItemListElement.VisibilityEnum.ShowOnY2:
                           dsGraphY1.Display = SeriesDisplayEnum.NotAvailable;
                           dsGraphY2.Display = SeriesDisplayEnum.Shown;
                           break;
                        case WSD9ItemListElement.VisibilityEnum.Hidden:
                        default:
                           dsGraphY1.Display = SeriesDisplayEnum.NotAvailable;
                           dsGraphY2.Display = SeriesDisplayEnum.NotAvailable;
                           break;
                     }
                     eles.PenColor = dsGraphY2.LineStyle.Color;
                     switch (eles.VisibilityChart1) {
                        case WSD9ItemListElement.VisibilityEnum.ShowOnY2:
                           dsGraphY2.Display = SeriesDisplayEnum.Shown;
                           dsGraphY1.Display = SeriesDisplayEnum.NotAvailable;
                           break;
                        default:
                           dsGraphY2.Display = SeriesDisplayEnum.NotAvailable;
                           break;
                     }
                     break;
                  case lsGraph.GraphTypeEnum.Secondary:
                     // Restor other fields
                     eles.PenColor = dsGraphY1.LineStyle.Color;
                     switch (eles.VisibilityChart2) {
                        case WSD9ItemListElement.VisibilityEnum.ShowOnY1:
                           dsGraphY1.Display = SeriesDisplayEnum.Shown;
                           break;
                        default:
                           dsGraphY1.Display = SeriesDisplayEnum.NotAvailable;
                           break;
                     }
                     eles.PenColor = dsGraphY2.LineStyle.Color;
                     switch (eles.VisibilityChart2) {
                        case WSD9ItemListElement.VisibilityEnum.ShowOnY2:
                           dsGraphY2.Display = SeriesDisplayEnum.Shown;
                           break;
                        default:
                           dsGraphY2.Display = SeriesDisplayEnum.NotAvailable;
                           break;
                     }
                     break;
               }
            }

            chart.Legend.Visible = false;
            graph.CreateGraph();
            // A successful load leaves nothing unsaved, so both change flags are cleared here.
            if (ItemList != null) {
               Changed = false;
               ItemList.Changed = false;
               procced = true;
            }
            graph.FormLoad = false;
            RepaintGraphs(true);

            graph.CreateAxisTitles();
            // The X axis title is rebuilt from the current Options, and the unit combo box is
            // refreshed to match it.
            graph.Chart.ChartArea.AxisX.Text = GetTimeUnitName();
            CreateAxisXUnitsComboBox();
         } catch (Exception xcp) {
            MessageBox.Show(xcp.Message, Globals.Localizer.GetText(HSecGraph, HkeyopenPFTitle), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            procced = false;
         }
         return procced;
      }

      private bool OpenGraphBackupFile(string fileName) {
         bool procced = false;
         try {
            // load backup file
            string[] lines = { "" };
            using (StreamReader streamReader = new StreamReader(fileName, Encoding.Default)) {
               // Lines are split on "\r\n" or "\n", whichever WriteLine wrote (Windows or Mono).
               // Blank lines are dropped by RemoveEmptyEntries.
               lines = streamReader.ReadToEnd().Split(new string[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
            }

            // open the file
            if (! File.Exists(lines[0].Trim())) {
               return false;
            }
            procced = OpenGraphV9File(lines[0]);
            if (!procced) { return procced;  }

            // get data points from the file and draw it
            foreach (WSD9ItemListElement ele in ItemList) {
               List<double> x = new List<double>();
               List<double> y = new List<double>();
               foreach (string line in lines) {
                  string[] values = line.Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
                  // Header lines have no '|' and so too few fields, and are skipped. In a sample
                  // line field 1 is X and field 2 + Index is the element's Y, so "3|1.5|20.1|30"
                  // gives X 1.5, 20.1 for Index 0 and 30 for Index 1.
                  if (values.Length >= ItemList.Count + 2) {
                     double xValue = WSD9Utility.lsCDbl(values[1]);
                     x.Add(xValue);
                     double yValue = WSD9Utility.lsCDbl(values[2 + ele.Index]);
                     y.Add(yValue);
                  }
               }
               // As logging does, the same X and Y arrays go into the series of both groups (Y1
               // and Y2 axis) of both graphs, at the element's Index.
               for (int k = 0; k < 2; k++) {
                  foreach (lsGraph graph in new[] { Graph1, Graph2 }) {
                     graph.Chart.ChartGroups[k].ChartData.SeriesList[ele.Index].X.CopyDataIn(x.ToArray());
                     graph.Chart.ChartGroups[k].ChartData.SeriesList[ele.Index].Y.CopyDataIn(y.ToArray());
                  }
               }
               x = null;
               y = null;
            }
            RepaintGraphs(false);
            procced = true;
         } catch (Exception xcp) {
            MessageBox.Show(xcp.Message, Globals.Localizer.GetText(HSecGraph, HkeyopenPFTitle), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            procced = false;
         }
         return procced;
      }

      public bool IsCloseCancelled() {
         return IsCloseCancelled(true);
      }

      /// <summary>
      /// Returns true only when the user picks Cancel, or picks Yes and the graph is not saved.
      /// With checkNullSampleCount set and no sample taken yet, there is no prompt and the result
      /// is false.
      /// </summary>
      public bool IsCloseCancelled(bool checkNullSampleCount) {
         bool procced = false;
         // A logger with no samples yet has nothing to lose, so the prompt is skipped and the
         // result is false.
         if (checkNullSampleCount && SampleCounter == 0) {
            return false;
         }
         // Any of the three change flags, for data, options or items, triggers the Yes/No/Cancel
         // save prompt.
         if (Changed || Options.Changed || ItemList.Changed) {
            string msg = GetText(HkeytxtChangedSaveIt);
            HtmlMessageBox htmlMessageBox = new HtmlMessageBox(Globals.Localizer.GetText("Application", "butMsgBoxButtonNames")) { VisualStyle = Globals.VisualStyle };

            switch (htmlMessageBox.Show(this, msg, Globals.Localizer.GetText(HSecGraph, HkeyFormTitle), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question)) {
               case DialogResult.Yes:
                  // While sampling, the logger is paused for the save and then resumed.
                  // LoggerStart in the Paused state only continues the timer, so the data is not
                  // reset.
                  if (tmrSampling.Enabled) {
                     LoggerPause();
                     procced = !SaveGraph();
                     LoggerStart();
                  } else {
                     procced = !SaveGraph();
                  }
                  break;
               case DialogResult.No:
                  procced = false;
                  break;
               case DialogResult.Cancel:
                  procced = true;
                  break;
            }
         }
         return procced;
      }

      public bool SaveGraph() {
         bool procced = false;
         // Writes in place only for a known file that was not generated as untitled. Otherwise
         // Save As asks for a name, sets NewGraph to false and calls this method again.
         if (ItemList.FileName != string.Empty && !NewGraph) {
            try {
               // Only chart 1's settings and data are serialized. The Y2 data is removed from the
               // XML before the item list and options are added to the same document.
               string strChart = grGraph1.Chart.SaveChartToString(false);

               XmlDocument doc = new XmlDocument();
               doc.LoadXml(strChart);
               RemoveY2DataFromXmlDocument(doc);    // Temp removing
               procced = ItemList.Save(doc, true);
               procced = procced & Options.Save(doc);
               // Result is the AND of the item list and options saves, but all three change flags
               // are cleared whenever no exception occurs.
               doc.Save(ItemList.FileName);

               // Update directory name in app settings
               Globals.Settings.AppFolderGraph = Path.GetDirectoryName(ItemList.FileName);
               Changed = false;
               Options.Changed = false;
               ItemList.Changed = false;
            } catch (Exception xcp) {
               MessageBox.Show(xcp.Message, Globals.Localizer.GetText(HSecGraph, HkeysavePFTitle), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
               procced = false;
            }
         } else {
            procced = SaveGraphAs();
         }
         return procced;
      }

      /// <summary>
      /// Finds the chart group named Group2 and clears the data series, trends and functions lists
      /// under its DataSerializer node. XmlNode.RemoveAll also drops attributes. Returns true if
      /// any of the three nodes was found.
      /// </summary>
      private bool RemoveY2DataFromXmlDocument(XmlDocument doc) {
         bool processed = false;
         string path = String.Format("Chart2DPropBag/ChartGroupsCollection/ChartGroup[@Name=\"{0}\"]", "Group2");
         XmlNode node = WSD9Xml.GetNode(doc, path);
         if (node != null) {
               XmlNode dataSerializerNode = WSD9Xml.GetNode(node, "DataSerializer");
               if (dataSerializerNode != null) {
                  XmlNode dataNode = WSD9Xml.GetNode(dataSerializerNode, "DataSeriesCollection");
                  if (dataNode != null) {
                     dataNode.RemoveAll();
                     processed = true;
                  }
                  XmlNode trendNode = WSD9Xml.GetNode(dataSerializerNode, "TrendsList");
                  if (trendNode != null) {
                     trendNode.RemoveAll();
                     processed = true;
                  }
                  XmlNode funcNode = WSD9Xml.GetNode(dataSerializerNode, "FunctionsList");
                  if (funcNode != null) {
                     funcNode.RemoveAll();
                     processed = true;
                  }

               }
         }
         return processed;
      }

      public bool SaveGraphAs() {
         SaveFileDialog saveDlg = new SaveFileDialog();
         bool procced = false;
         try {
            saveDlg.Filter = Globals.Localizer.GetText(HSecGraph, HkeyfilterGraphFiles);
            saveDlg.FilterIndex = 0;
            saveDlg.Title = Globals.Localizer.GetText(HSecGraph, HkeysavePFTitle);
            if (ItemList.FileName != string.Empty) {
               saveDlg.FileName = Path.GetFileName(ItemList.FileName);
               saveDlg.InitialDirectory = Path.GetDirectoryName(ItemList.FileName);
            } else {
               saveDlg.InitialDirectory = Globals.Settings.AppFolderGraph;
            }

            // OK adopts the chosen name and saves. Cancel clears FileName, so the graph goes back
            // to having no name and the next CreateGraphTitle generates an untitled one.
            if (saveDlg.ShowDialog() == DialogResult.OK) {
               ItemList.FileName = saveDlg.FileName;
               NewGraph = false;
               procced = SaveGraph();
               Globals.Settings.AppFolderGraph = Path.GetDirectoryName(ItemList.FileName);
               CreateGraphTitle();
            } else {
               ItemList.FileName = string.Empty;
               procced = false;
            }
         } catch (Exception xcp) {
            MessageBox.Show(xcp.Message, Globals.Localizer.GetText(HSecGraph, HkeysavePFTitle), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            procced = false;
         }
         saveDlg.Dispose();
         return procced;
      }

      bool CreateNewBackupFile() {
         bool procced = true;
         // Create new data log file name if user has not specified it
         if (String.IsNullOrEmpty(ItemList.FileName)) {
            mUnitledCounter++;
            string unnamedTitle = string.Format(Globals.Localizer.GetText(HSecGraph, HkeytxtUntitled), mUnitledCounter);
            ItemList.FileName = Path.Combine(Globals.Settings.AppFolderGraph, String.Format("{0}.{1}", unnamedTitle, "dlgx"));
         }
         // The backup opens through the graph file it names, so a graph file not there yet is
         // written first.
         if (!File.Exists(ItemList.FileName)) { bool newGraph = NewGraph; NewGraph = false; SaveGraph(); NewGraph = newGraph; }

         // The backup sits beside the graph file with the dbck extension. CreateText replaces any
         // earlier backup and writes the two header lines that OpenGraphBackupFile expects.
         BackupFileName = Globals.ChangeFileExtension(ItemList.FileName, "dbck");
         try {
            using (StreamWriter streamWriter = System.IO.File.CreateText(BackupFileName)) {
               streamWriter.WriteLine(ItemList.FileName);
               DateTime now = DateTime.Now;
               streamWriter.WriteLine(string.Format("{0} {1}", now.ToShortDateString(), now.ToLongTimeString()));
            }
         } catch (Exception xcp) {
            MessageBox.Show(xcp.Message, Globals.Localizer.GetText(HSecGraph, HkeysavePFTitle), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            procced = false;
         }
         return procced;
      }

      /// <summary>
      /// Appends one line for the sample at index sampleCounter: the counter without decimals, the
      /// X of the Index 0 series, then each element's Y, separated by '|'. It is called before the
      /// counter is incremented, so it writes the sample that has just been completed.
      /// </summary>
      bool SaveGraphBackup(float sampleCounter) {
         bool procced = false;
         if (ItemList == null) { return procced; }

         try {
            using (StreamWriter streamWriter = System.IO.File.AppendText(BackupFileName)) {
               ChartDataSeriesCollection ds = Graph1.Chart.ChartGroups.Group0.ChartData.SeriesList;
               StringBuilder sb = new StringBuilder(sampleCounter.ToString("F0"));
               int sampleIndex = (int)sampleCounter;
               foreach (WSD9ItemListElement ele in ItemList) {
                  if (ele.Index == 0) {
                     sb.AppendFormat("|{0:G}", ds[ele.Index].X[sampleIndex]  );
                  }
                  sb.AppendFormat("|{0:G}", ds[ele.Index].Y[sampleIndex]);
               }
               streamWriter.WriteLine(sb.ToString());
            }
            procced = true;
         } catch (Exception xcp) {
            MessageBox.Show(xcp.Message, Globals.Localizer.GetText(HSecGraph, HkeysavePFTitle), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            procced = false;
         }
         return procced;
      }

      public bool ExportGraph() {
         bool procced = false;
         // The data view grid is rebuilt first, so the export holds the current series, with its
         // two header rows included through IncludeFixedCells.
         ShowDataView(grdDataView);
         SaveFileDialog saveDlg = new SaveFileDialog();
         try {
            saveDlg.Filter = Globals.Localizer.GetText(HSecGraph, HkeyfilterGraphExportFiles);
            saveDlg.FilterIndex = 0;
            saveDlg.Title = Globals.Localizer.GetText(HSecGraph, HkeyexportPFTitle);
            string fileName = string.Empty;
            if (ItemList.FileName != string.Empty) {
               fileName = Globals.ChangeFileExtension(ItemList.FileName, "xls");
               saveDlg.FileName = Path.GetFileName(fileName);
               saveDlg.InitialDirectory = Path.GetDirectoryName(fileName);
            } else {
               saveDlg.InitialDirectory = Globals.Settings.AppFolderGraph;
            }
            if (saveDlg.ShowDialog() == DialogResult.OK) {
               fileName = saveDlg.FileName;
               grdDataView.SaveExcel(fileName, FileFlags.IncludeFixedCells);
               // Opens the saved file with the application associated with it in the shell.
               Process.Start(fileName);
               procced = true;
            } else {
               procced = false;
            }
         } catch (Exception xcp) {
            MessageBox.Show(xcp.Message, Globals.Localizer.GetText(HSecGraph, HkeysavePFTitle), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            procced = false;
         }
         saveDlg.Dispose();
         return procced;
      }

      public bool PrintGraph() {
         bool procced = false;
         // The only action is constructing GraphReport with this control and a localized title;
         // the result is false on every path.
         new GraphReport(this, Globals.Localizer.GetText(HSecGraph, HkeyrepDialogTitle));
         return procced;
      }

      public bool ShowGrapWizard() {
         bool procced = false;

         GraphWizard wizard = new GraphWizard(ItemList, RefreshTime, grGraph1.Chart);
         wizard.AxisXUnit = Options.AxisXUnit;
         wizard.ShowDialog(this);
         // An OK with an empty list changes nothing. Otherwise the wizard's list replaces the
         // current one, and the charts, texts and sample period are rebuilt. For example, a
         // SampleTime of 2.5 s gives a RefreshTime of 2500 ms.
         if (wizard.DialogResult == DialogResult.OK) {
            if (wizard.ItemList.Count > 0) {
               ItemList = wizard.ItemList.Clone();
               Changed = true;
               Options.AxisXUnit = wizard.AxisXUnit;
               CreateGraph(ItemList);
               SetLanguage();
               RefreshTime = (int)(ItemList.SampleTime.TotalSeconds * 1000.0d);
               procced = true;
               // "Start the data logger on finish"
               if (ItemList.AutoStart) {
                  LoggerStart();
               }
            }
         }
         wizard.Close();
         wizard = null;
         return procced;
      }

      public bool CreateGraph() {
         return CreateGraph(ItemList);
      }

      public bool CreateGraph(WSD9ItemList list) {
         bool ato_foundY1 = false; bool ato_foundY2 = false;
         bool ato_foundY1_chart2 = false; bool ato_foundY2_chart2 = false;
         grGraph1.ItemList = list;
         grGraph2.ItemList = list;
         // All four series lists are emptied, then each element appends one series to each group
         // of each chart. Series position therefore follows list order, and methods that address
         // series by element Index rely on Index matching that position.
         grGraph1.Chart.ChartGroups[0].ChartData.SeriesList.Clear();
         grGraph1.Chart.ChartGroups[1].ChartData.SeriesList.Clear();
         grGraph2.Chart.ChartGroups[0].ChartData.SeriesList.Clear();
         grGraph2.Chart.ChartGroups[1].ChartData.SeriesList.Clear();
         foreach (WSD9ItemListElement element in list) {
            ChartDataSeries dsGraphY1 = grGraph1.Chart.ChartGroups[0].ChartData.SeriesList.AddNewSeries();
            ChartDataSeries dsGraphY1_chart2 = grGraph1.Chart.ChartGroups[1].ChartData.SeriesList.AddNewSeries();
            CreateGraphAxis(element, dsGraphY1);
            CreateGraphAxis(element, dsGraphY1_chart2);
            SetVisibility(element.VisibilityChart1, dsGraphY1, dsGraphY1_chart2); 
            // VisibilityChart1 drives chart 1 and VisibilityChart2 drives chart 2. These flags
            // record whether any item of a chart uses Y1 or Y2.
            ato_foundY1 = ato_foundY1 || (element.VisibilityChart1 == WSD9ItemListElement.VisibilityEnum.ShowOnY1);
            ato_foundY2 = ato_foundY2 || (element.VisibilityChart1 == WSD9ItemListElement.VisibilityEnum.ShowOnY2);

            ChartDataSeries dsGraphY2 = grGraph2.Chart.ChartGroups[0].ChartData.SeriesList.AddNewSeries();
            ChartDataSeries dsGraphY2_chart2 = grGraph2.Chart.ChartGroups[1].ChartData.SeriesList.AddNewSeries();
            CreateGraphAxis(element, dsGraphY2);
            CreateGraphAxis(element, dsGraphY2_chart2);
            SetVisibility(element.VisibilityChart2, dsGraphY2, dsGraphY2_chart2);
            ato_foundY1_chart2 = ato_foundY1_chart2 || (element.VisibilityChart2 == WSD9ItemListElement.VisibilityEnum.ShowOnY1);
            ato_foundY2_chart2 = ato_foundY2_chart2 || (element.VisibilityChart2 == WSD9ItemListElement.VisibilityEnum.ShowOnY2);
         }
         // Show the Y axes that hold at least one series
         grGraph1.Chart.ChartArea.AxisY.Visible = ato_foundY1;
         grGraph2.Chart.ChartArea.AxisY.Visible = ato_foundY1_chart2;
         grGraph1.Chart.ChartArea.AxisY2.Visible = ato_foundY2;
         grGraph1.Chart.ChartArea.AxisY2.ForeColor = grGraph1.Chart.ChartArea.AxisY.ForeColor;
         grGraph2.Chart.ChartArea.AxisY2.Visible = ato_foundY2_chart2;
         grGraph2.Chart.ChartArea.AxisY2.ForeColor = grGraph2.Chart.ChartArea.AxisY.ForeColor;

         grGraph1.Chart.Legend.Compass = CompassEnum.Center;
         grGraph1.Chart.Legend.Visible = false;
         grGraph1.Chart.Header.Visible = false;
         grGraph1.Chart.Footer.Visible = false;
         grGraph1.Chart.ToolTip.Enabled = true;

         grGraph2.Chart.Legend.Compass = CompassEnum.Center;
         grGraph2.Chart.Legend.Visible = false;
         grGraph2.Chart.Header.Visible = false;
         grGraph2.Chart.Footer.Visible = false;
         grGraph2.Chart.ToolTip.Enabled = true;

         CreateChartTitle(grGraph1);
         CreateChartTitle(grGraph2);

         grGraph1.CreateGraph();
         grGraph2.CreateGraph();

         // ChangeTheme also calls SetLanguage and CreateGraphTitle. The sample counter and refresh
         // flag are reset because every series was just recreated.
         ChangeTheme();
         Refreshing = false;
         SampleCounter = 0;
         return true;
      }

      /// <summary>
      /// Group 0 series feed the Y1 axis and group 1 series the Y2 axis. At most one of the pair is
      /// shown, and Hidden or any unknown value shows neither.
      /// </summary>
      void SetVisibility(WSD9ItemListElement.VisibilityEnum visibility, ChartDataSeries dsGraphY1, ChartDataSeries dsGraphY2) {
         switch (visibility) {
            case WSD9ItemListElement.VisibilityEnum.ShowOnY1:
               dsGraphY1.Display = SeriesDisplayEnum.Shown;
               dsGraphY2.Display = SeriesDisplayEnum.NotAvailable;
               break;
            case WSD9ItemListElement.VisibilityEnum.ShowOnY2:
               dsGraphY1.Display = SeriesDisplayEnum.NotAvailable;
               dsGraphY2.Display = SeriesDisplayEnum.Shown;
               break;
            case WSD9ItemListElement.VisibilityEnum.Hidden:
            default:
               dsGraphY1.Display = SeriesDisplayEnum.NotAvailable;
               dsGraphY2.Display = SeriesDisplayEnum.NotAvailable;
               break;
         }
      }

      /// <summary>
      /// Create axis label and legend
      /// </summary>
      void CreateGraphAxis(WSD9ItemListElement element, ChartDataSeries dataSeries) {
         dataSeries.SymbolStyle.Shape = SymbolShapeEnum.None;

         // An element with no pen color takes the series' default color; otherwise the element's
         // color is applied, so both groups and both charts share one color.
         if (element.PenColor.IsEmpty) {
            element.PenColor = dataSeries.LineStyle.Color;
         } else {
            dataSeries.LineStyle.Color = element.PenColor;
         }

         dataSeries.LineStyle.Thickness = 1;
         // Every new series starts as 100 points with the first set to (1,1); LoggerStart resets
         // series to the same shape.
         dataSeries.PointData.Length = 100;
         dataSeries.PointData[0] = new PointF(1, 1);

         dataSeries.Label = GetItemFullName(element);

      }

      /// <summary>
      /// Replaces the point data at seriesIndex in all four groups. A group where the index is out
      /// of range is skipped without error, and only an exception makes the result false.
      /// </summary>
      public bool AddDataPoints(int seriesIndex, PointF[] dataPoints) {
         bool procced = false;
         try {
            ChartDataSeriesCollection ds = grGraph1.Chart.ChartGroups.Group0.ChartData.SeriesList;
            if (seriesIndex >= 0 && seriesIndex < ds.Count) {
               ChartDataSeries dss = ds[seriesIndex];
               dss.PointData.Clear();
               dss.PointData.CopyDataIn(dataPoints);
            }

            ds = grGraph1.Chart.ChartGroups.Group1.ChartData.SeriesList;
            if (seriesIndex >= 0 && seriesIndex < ds.Count) {
               ChartDataSeries dss = ds[seriesIndex];
               dss.PointData.Clear();
               dss.PointData.CopyDataIn(dataPoints);
            }

            ds = grGraph2.Chart.ChartGroups.Group0.ChartData.SeriesList;
            if (seriesIndex >= 0 && seriesIndex < ds.Count) {
               ChartDataSeries dss = ds[seriesIndex];
               dss.PointData.Clear();
               dss.PointData.CopyDataIn(dataPoints);
            }

            ds = grGraph2.Chart.ChartGroups.Group1.ChartData.SeriesList;
            if (seriesIndex >= 0 && seriesIndex < ds.Count) {
               ChartDataSeries dss = ds[seriesIndex];
               dss.PointData.Clear();
               dss.PointData.CopyDataIn(dataPoints);
            }

            procced = true;
         } catch {
            procced = false;
         }
         return procced;
      }

      /// <summary>
      /// Label format is "Title(n): item, unit", where n is the transmitter Index plus 1. For
      /// example, Index 0, item Temp and unit °C give "T(1): Temp, °C".
      /// </summary>
      public string GetItemFullName(WSD9ItemListElement element) {
         string unit = element.Transmitter.GetUnit(element.Item, element.Item.Variables[0]).Title;
         string txmName = string.Format("{0}({1:D})", element.Transmitter.Title, element.Transmitter.Index + 1);
         return string.Format("{0}: {1}, {2}", txmName, element.Item.TitleForList, unit);
      }

      public string CreateGraphTitle() {
         string procced = string.Empty;
         if (ItemList == null) { return procced;  }
         // With no file name, an untitled one is generated and NewGraph is set, so the first
         // SaveGraph asks for a real name.
         if (string.IsNullOrEmpty(ItemList.FileName)) {
            mUnitledCounter++;
            string unnamedTitle = string.Format(Globals.Localizer.GetText(HSecGraph, HkeytxtUntitled), mUnitledCounter);
            ItemList.FileName = Path.Combine(Globals.Settings.AppFolderGraph, string.Format("{0}.{1}", unnamedTitle, "dlgx"));
            NewGraph = true;
         }
         this.Text = string.Format("{0} - {1}", Path.GetFileName(ItemList.FileName), Globals.Localizer.GetText(HSecGraph, HkeyFormTitle));
         return this.Text;
      }

      public void CreateChartTitle() {
         CreateChartTitle(grGraph1);
         CreateChartTitle(grGraph2);
      }

      string CreateChartTitle(lsGraph graph) {
         int uc;

         // Labels shown series of both groups by position, so the uc-th series takes the name of
         // the uc-th list element; hidden series keep their labels.
         for (int k = 0; k < 2; k++) {
            uc = 0;
            foreach (ChartDataSeries ds in graph.Chart.ChartGroups[k].ChartData.SeriesList) {
               if (ds.Display == SeriesDisplayEnum.Shown && (ItemList.Count > uc) ) {
                  WSD9ItemListElement ele = ItemList[uc];
                  if (ele != null) {
                     ds.Label = GetItemFullName(ele);
                  }
               }
               uc++;
            }
         }

         graph.Chart.ChartArea.AxisX.Text = GetTimeUnitName();
         graph.CreateAxisTitles();

         return graph.Chart.Header.Text;
      }

      /// <summary>
      /// Maps the X unit to its localized axis title; an unknown value gives "?".
      /// </summary>
      private string GetTimeUnitName() {
         string txtUnit = "?";
         switch (Options.AxisXUnit) {
            case GraphOptions.AxisXUnitEnum.Seconds:
               txtUnit = Globals.Localizer.GetText(HSecGraph, HkeyTimeUnit0);
               break;
            case GraphOptions.AxisXUnitEnum.Minutes:
               txtUnit = Globals.Localizer.GetText(HSecGraph, HkeyTimeUnit1);
               break;
            case GraphOptions.AxisXUnitEnum.Hours:
               txtUnit = Globals.Localizer.GetText(HSecGraph, HkeyTimeUnit2);
               break;
            case GraphOptions.AxisXUnitEnum.Days:
               txtUnit = Globals.Localizer.GetText(HSecGraph, HkeyTimeUnit3);
               break;
         }
         return txtUnit;
      }

      /// <summary>
      /// LoggerStart acts on the timer state. From Stopped it resets all data and starts the
      /// timer; from Paused it continues; while Started it only refreshes the status text.
      /// </summary>
      public void LoggerStart() {
         switch (DlogTimer.TimerState) {
            case WSD9Timer.TimerStateEnum.Stopped:
               // IsCloseCancelled() may first offer to save unsaved data, because a fresh start
               // resets every series. Cancel, or a failed save, aborts the start.
               if (IsCloseCancelled()) {
                  return;
               }
               if (ItemList.AppendSamples) {
                  CreateNewBackupFile();
               }

               Time = 0;
               // The tick count is masked to keep it non-negative, matching RefreshItemList. The
               // auto-save reference starts at the same tick.
               LastTickCount = Environment.TickCount & Int32.MaxValue;
               AutoSaveLastTickCount = LastTickCount;
               SampleCounter = 0;
               for (int k = 0; k < 2; k++) {
                  foreach (ChartDataSeries ds in grGraph1.Chart.ChartGroups[k].ChartData.SeriesList) {
                     // Each series is cut to zero and then regrown to 100 points with (1,1) first,
                     // the same shape CreateGraphAxis gives a new series.
                     ds.PointData.Length = 0;
                     ds.PointData.Length = 100;
                     ds.PointData[0] = new PointF(1, 1);
                  }
                  foreach (ChartDataSeries ds in grGraph2.Chart.ChartGroups[k].ChartData.SeriesList) {
                     ds.PointData.Length = 0;
                     ds.PointData.Length = 100;
                     ds.PointData[0] = new PointF(1, 1);
                  }

               }
               Changed = true;

               Refreshing = false;
               // The timer takes its period, start and finish times, run interval and mode from
               // the item list before it starts.
               DlogTimer.SamplingInterval = ItemList.SampleTime.TotalSeconds;
               DlogTimer.StartDateTime = ItemList.StartAt;
               DlogTimer.StopDateTime = ItemList.FinishAt;
               DlogTimer.RunInterval = ItemList.Interval;
               DlogTimer.TimerMode = ItemList.Mode;
               DlogTimer.Start();
               break;
            case WSD9Timer.TimerStateEnum.Paused:
               DlogTimer.Continue();
               break;
            case WSD9Timer.TimerStateEnum.Started:
               break;
         }
         // Runs for every timer state, so the status always shows the timer's next sample time.
         lblStatus.Text = string.Format(Globals.Localizer.GetText(HSecGraph, HkeytxtNextSampleAt), DlogTimer.SampleDateTime.ToShortDateString(), DlogTimer.SampleDateTime.ToLongTimeString());
      }

      public void LoggerPause() {
         DlogTimer.Pause();
      }

      public void LoggerStop() {
         // Each item is removed from its transmitter's command queue, without the queue-count
         // check that Close and CanClose use.
         DlogTimer.Stop();
         if (ItemList.Count > 0) {
            foreach (WSD9ItemListElement element in ItemList) {
               IWSD9Transmitter txm = element.Transmitter;
               if (txm != null) {
                  txm.ComServer.Remove(txm, element.Item);
               }
            }
         }
      }

      bool RefreshItemList(WSD9ItemList itemList) {
         if (Refreshing) {
            return false;
         }
         Refreshing = true;

         // Elapsed time since the last tick. For example, a previous tick of 1000 and a current
         // tick of 1333 give 333 ms, which is 3,330,000 TimeSpan ticks, or 0.333 s added to Time.
         int dwMilliseconds = (Environment.TickCount & Int32.MaxValue) - LastTickCount;
         TimeSpan ele = new TimeSpan(dwMilliseconds * 10000L);
         float totalSeconds = (float)ele.TotalSeconds;
         LastTickCount = Environment.TickCount & Int32.MaxValue;

         Time += totalSeconds;

         bool procced = true;

         int actualPollingItems = 0;
         // The answer count restarts for this sample. Items without a transmitter or item are not
         // polled, and the result reflects the last ReadTxm call.
         SampleItemCount = 0;
         foreach (WSD9ItemListElement eles in itemList) {
            IWSD9Transmitter txm = eles.Transmitter;
            if (txm != null && eles.Item != null) {
               // The context records the time and the sample number at request time, so the answer
               // is plotted where it was requested even if Time moves on before it arrives.
               GraphSampleItem gi = new GraphSampleItem(Time, SampleCounter, eles);

               eles.Item.TagGraph = gi;

               procced = txm.Protocols.Active.ReadTxm(txm, eles.Item, OnUpdateReadComplete);
               actualPollingItems++;
            }
         }
         return procced;
      }

      void OnUpdateReadComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e) {
         float value = 0;

         GraphSampleItem gi = e.Entry.Item.TagGraph as GraphSampleItem;

         // Answers for items with no graph context are ignored.
         if (gi == null) { return ; }
         WSD9ItemListElement eles = gi.ItemListElement;
         IWSD9Transmitter txm = e.Entry.Transmitter;
         WSD9Item item = e.Entry.Item;

         if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok) {
            // The answer must carry the requested bank and item packed as bank * 256 + item. For
            // example, bank 2 and item 5 give 517. Any mismatch is downgraded to an error, so
            // the value is plotted as 0.
            if ((e.Entry.CmdBankID * 256 + e.Entry.CmdItemID) != e.Entry.AnswItemID) {
               e.Result = WSD9ComHistoryEntry.ComErrorEnum.NotDefinedItem;
            }

            // An answer from another transmitter address, or for an item the transmitter does not
            // know, is also downgraded to an error.
            if (e.Entry.AnswAddress != e.Entry.CmdTxmAddress) {
               e.Result = WSD9ComHistoryEntry.ComErrorEnum.ComAddress;
            }

            if (txm.Items.GetItem(e.Entry.AnswItemID) == null) {
               e.Result = WSD9ComHistoryEntry.ComErrorEnum.NotDefinedItem;
            }
         }

         grGraph1.Chart.Repaint = false;
         grGraph2.Chart.Repaint = false;

         // The value is converted from the answer into the item's current display unit; any error
         // result plots 0 instead.
         WSD9Variable var = item.Variables[0];
         WSD9Unit unit = txm.Dimensions.GetDimension(var.Dimension).Units.GetUnit(var.Unit);

         if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok) {
            value = WSD9Utility.lsCFloat(txm.ToUnit(var, unit, true));
         } else {
            value = 0;
         }

         // The X position is Options.GetAxisXTime applied to the elapsed seconds. Both charts
         // receive the same point at the element's Index.
         float time = Options.GetAxisXTime(Time);

         grGraph1.AppendData(gi.SampleCounter, eles.Index, time, value);
         grGraph2.AppendData(gi.SampleCounter, eles.Index, time, value);

         SampleItemCount++;
         // The last answer of a sample writes the backup line when AppendSamples is set, advances
         // SampleCounter, resumes painting, updates the next-sample text and clears Refreshing so
         // the next tick can poll.
         if (SampleItemCount >= ItemList.Count) {
            if (ItemList.AppendSamples) {
               rlblSaving.Visible = true;
               stsBarMain.Refresh();
               SaveGraphBackup(SampleCounter);
               rlblSaving.Visible = false;
            }
            SampleCounter += 1.0f;

            Graph1.Chart.Repaint = true;
            Graph2.Chart.Repaint = true;

            lblStatus.Text = string.Format(Globals.Localizer.GetText(HSecGraph, HkeytxtNextSampleAt), DlogTimer.SampleDateTime.ToShortDateString(), DlogTimer.SampleDateTime.ToLongTimeString());
            Refreshing = false;
         }
      }

      bool EditItemList() {
         bool procced = false;
         bool hasStopped = false;

         // A running or paused logger must be stopped before editing; only Yes in the prompt goes
         // on. A stopped logger goes on without asking.
         switch (DlogTimer.TimerState) {
            case WSD9Timer.TimerStateEnum.Started:
            case WSD9Timer.TimerStateEnum.Paused:
               hasStopped = new HtmlMessageBox(GetTextApp("butMsgBoxButtonNames")) { VisualStyle = Globals.VisualStyle }.Show(this, GetText(HkeytxtStopLoggerToEditItemList), Globals.Localizer.GetText(HSecGraph, HkeyFormTitle), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question) == DialogResult.Yes;
               break;
            default:
               hasStopped = true;
               break;
         }
         if (!hasStopped) { return procced;  }

         LoggerStop();
         // Offers to save the current data before the list can change; its result is not checked.
         IsCloseCancelled(true);

         GraphWizard wizard = new GraphWizard(ItemList.Clone(), 1);
         wizard.AllowChangeItemList = true;
         wizard.ShowDialog(this);
         if (wizard.DialogResult == DialogResult.OK) {
             if (wizard.ItemList != null &&  wizard.ItemList.Count > 0) {
               bool doFullRecreateChart = false;
               if (wizard.AllowChangeItemList) {
                  // A full rebuild, which drops the plotted data, happens when the item count
                  // changes or when any element's item ID or transmitter index differs at the same
                  // Index. Otherwise only the graphs' presentation is refreshed and the series
                  // keep their data.
                  if (ItemList.Count != wizard.ItemList.Count) {
                     doFullRecreateChart = true;
                  } else {
                     foreach (WSD9ItemListElement ele in ItemList) {
                        if ((ele.Item.ItemID != wizard.ItemList[ele.Index].Item.ItemID) || (ele.Transmitter.Index != wizard.ItemList[ele.Index].Transmitter.Index)) {
                           doFullRecreateChart = true;
                           break;
                        }
                     }
                  }
               }
               if (doFullRecreateChart) {
                  ItemList = wizard.ItemList.Clone();
                  CreateGraph();
               } else {
                  ItemList = wizard.ItemList.Clone();
                  Graph1.ItemList = ItemList;
                  Graph1.CreateGraph();
                  Graph2.ItemList = ItemList;
                  Graph2.CreateGraph();
               }
            }
         }
         wizard.Close();
         wizard = null;
         // Returns true whenever the stop was confirmed, whatever the wizard result.
         procced = true;

         return procced;
      }

      /// <summary>
      /// Construct the data view grid based on current item list
      /// Note - grid should be initialized before getting the plotting data
      /// because it will erase all of the ploting data
      /// </summary>
      /// <param name="grid"></param>
      /// <returns></returns>
      private bool ShowDataView(C1FlexGrid grid) {
         bool procced = false;
         InitDataView(grid);
         grid.AutoSizeCols();
         grid.BeginUpdate();
         ChartDataSeriesCollection ds = Graph1.Chart.ChartGroups.Group0.ChartData.SeriesList;
         int col = 0;
         int row = grid.Rows.Fixed;
         // The row count comes from graph 1's first Y1 series, so at least one series must exist.
         // Each row gets the sample number, the X of the Index 0 series, then each element's Y.
         int sampleCount = ds[0].PointData.Statistics.N;
         int progressCounter = 0;
         // Progress updates every 5% of samples, at least every sample. For example, 1000 samples
         // update the bar every 50 rows. The result is false on every path.
         int progressIncrement = Math.Max(1, (int)((double)sampleCount * 0.05));
         string progressFormat = GetText(HkeytxtDataViewProgress);
         pbarUnitConversion.Minimum = 0;
         pbarUnitConversion.Maximum = 100;
         pbarUnitConversion.Visible = true;
         lblStatus.Text = string.Format(GetText(HkeytxtDataViewProgress), progressCounter, sampleCount);
         lblStatus.Visible = true;
         for (int i = 0; i < sampleCount; i++) {
            col = 0;
            row = grid.Rows.Add().Index;
            grid.SetData(row, col, i + 1);
            col++;
            foreach (WSD9ItemListElement ele in ItemList) {
               if (ele.Index == 0) {
                  grid.SetData(row, col, ds[ele.Index].X[i]);
                  col++;
               }
               grid.SetData(row, col, ds[ele.Index].Y[i]);
               col++;
            }
            progressCounter++;
            if (progressCounter % progressIncrement == 0) {
               int progress = (int)(100.0 * ((double)progressCounter / (double)sampleCount));
               pbarUnitConversion.Value = progress;
               pbarUnitConversion.StatusBar.Refresh();
               lblStatus.Text = string.Format(progressFormat, progressCounter, i);
            }
         }
         grid.EndUpdate();
         pbarUnitConversion.Visible = false;
         lblStatus.Visible = false;
         return procced;
      }

      private void InitDataView(C1FlexGrid grid) {
         // Old rows are dropped before resizing. Two fixed rows hold titles and units, column 0
         // holds sample numbers, column 1 the editable time shown as G3, and columns from 2 on
         // hold one item each.
         grid.Rows.Count = grid.Rows.Fixed;
         grid.Refresh();
         grid.Cols.Count = ItemList.Count + 2;
         grid.Cols.Fixed = 1;
         grid.Rows.Count = 2;
         grid.Rows.Fixed = 2;
         int col = 2;
         foreach (WSD9ItemListElement ele in ItemList) {
            grid.SetData(0, col, ele.Item.TitleForList);
            grid.SetData(1, col, ele.Transmitter.GetUnit(ele.Item, ele.Item.Variables[0]).Title);
            grid.Cols[col].TextAlignFixed = TextAlignEnum.CenterCenter;
            grid.Cols[col].StyleFixedDisplay.WordWrap = true;
            col++;

         }
         col = 0;
         grid.SetData(0, col, Globals.Localizer.GetText(HSecGraph, HkeytxtDataViewSample));
         grid.SetData(1, col, string.Empty);
         grid.Cols[col].TextAlignFixed = TextAlignEnum.CenterCenter;
         grid.Cols[col].AllowEditing = false;

         col = 1;
         grid.SetData(0, col, Globals.Localizer.GetText(HSecGraph, HkeytxtDataViewTimeAxis));
         grid.SetData(1, col, GetTimeUnitNameDataView());
         grid.Cols[col].TextAlignFixed = TextAlignEnum.CenterCenter;
         grid.Cols[col].Format = "G3";
         grid.Cols[col].AllowEditing = true;
      }

      private string GetTimeUnitNameDataView() {
         string txtUnit = "?";
         switch (Options.AxisXUnit) {
            case GraphOptions.AxisXUnitEnum.Seconds:
               txtUnit = Globals.Localizer.GetText(HSecGraph, HkeyDataViewTimeUnit0);
               break;
            case GraphOptions.AxisXUnitEnum.Minutes:
               txtUnit = Globals.Localizer.GetText(HSecGraph, HkeyDataViewTimeUnit1);
               break;
            case GraphOptions.AxisXUnitEnum.Hours:
               txtUnit = Globals.Localizer.GetText(HSecGraph, HkeyDataViewTimeUnit2);
               break;
            case GraphOptions.AxisXUnitEnum.Days:
               txtUnit = Globals.Localizer.GetText(HSecGraph, HkeyDataViewTimeUnit3);
               break;
         }
         return txtUnit;
      }

      void CreateAxisXUnitsComboBox() {
         cmbAxisXUnit.ToolTipText = GetText(HkeylblAxisXUnit);
         cmbAxisXUnit.Items.Clear();
         cmbAxisXUnit.Items.Add(new C1.Win.C1InputPanel.InputOption(GetText(HSecGraph, HkeyTimeUnit0)));
         cmbAxisXUnit.Items.Add(new C1.Win.C1InputPanel.InputOption(GetText(HSecGraph, HkeyTimeUnit1)));
         cmbAxisXUnit.Items.Add(new C1.Win.C1InputPanel.InputOption(GetText(HSecGraph, HkeyTimeUnit2)));
         cmbAxisXUnit.Items.Add(new C1.Win.C1InputPanel.InputOption(GetText(HSecGraph, HkeyTimeUnit3)));
         // The combo box's item order must follow the AxisXUnitEnum order, because the selection
         // is set by casting the enum and SaveAxisXUnit reads it back the same way.
         cmbAxisXUnit.SelectedIndex = (int)Options.AxisXUnit;
      }

      void SaveAxisXUnit() {
         if (cmbAxisXUnit.SelectedIndex >= 0 ) {
            GraphOptions.AxisXUnitEnum axis = (GraphOptions.AxisXUnitEnum)cmbAxisXUnit.SelectedIndex;
            // The progress total counts every point twice, once per group. For example, 3 series
            // of 100 points give 600.
            int sampleCount = grGraph1.Chart.ChartGroups[0].ChartData.SeriesList.Count;
            int pointsCount = grGraph1.Chart.ChartGroups[0].ChartData.SeriesList[0].PointData.Length;
            int totalPointToConvert = sampleCount * pointsCount * 2; // *2 for point in real time and in graph
            int convertedPointCounter = 0;
            pbarUnitConversion.Minimum = 0;
            pbarUnitConversion.Maximum = 100;
            pbarUnitConversion.Visible = true;
            lblStatus.Text = string.Format(GetText(HkeytxtUnitConversion), convertedPointCounter, totalPointToConvert);
            lblStatus.Visible = true;

            grGraph1.FormLoad = true;
            grGraph2.FormLoad = true;
            // Both charts are converted from the current unit before Options takes the new unit,
            // so each point is converted exactly once. The titles are rebuilt only if both calls
            // report success.
            if (ChangeAxisXUnits(grGraph1, axis, Options.AxisXUnit, ref convertedPointCounter, totalPointToConvert) &&
               ChangeAxisXUnits(grGraph2, axis, Options.AxisXUnit, ref convertedPointCounter, totalPointToConvert)) {
               Options.AxisXUnit = axis;
               Options.Changed = true;
               CreateChartTitle();
            }
            grGraph1.FormLoad = false;
            grGraph2.FormLoad = false;

            pbarUnitConversion.Visible = false;
            lblStatus.Visible = false;

            // If in Data View, update the view
            if (GraphMode == WSD9ItemList.GraphModeEnum.DataView) {
               ShowDataView(grdDataView);
            }
         }
      }

      bool ChangeAxisXUnits(lsGraph graph, GraphOptions.AxisXUnitEnum newUnit, GraphOptions.AxisXUnitEnum currenUnit, ref int convertedPointCount, int pointToConvertCount) {
         bool procced = false;
         // The same unit gives false with no work. The counter is passed by ref and shared across
         // both charts, so the second call reports true whenever any point has been converted so
         // far.
         if (newUnit == currenUnit) { return procced; }
         ChartDataSeriesCollection ds1 = graph.Chart.ChartGroups[0].ChartData.SeriesList;
         ChartDataSeriesCollection ds2 = graph.Chart.ChartGroups[1].ChartData.SeriesList;
         string progressFormat = GetText(HkeytxtUnitConversion);
         int sampleCount = ds1.Count;
         int progressIncrement = Math.Max(1, (int)((double)pointToConvertCount * 0.05));
         for (int k = 0; k < sampleCount; k++) {
            ChartDataSeries d1 = ds1[k];
            ChartDataSeries d2 = ds2[k];
            int len = d1.PointData.Length;
            for (int i = 0; i < len; i++) {
               PointF point1 = (PointF)d1.PointData[i];
               // Hole points are left as they are. A group 1 point takes the converted X of the
               // group 0 point at the same index, so the Y1 and Y2 series keep the same times.
               if (!d1.IsHole(point1.X)) {
                  float value = ConvertToBaseUnitX(point1.X, currenUnit);
                  point1.X = ConvertToUnitX(value, newUnit);
                  d1.PointData[i] = point1;

                  PointF point2 = (PointF)d2.PointData[i];
                  if (!d2.IsHole(point2.X)) {
                     point2.X = point1.X;
                     d2.PointData[i] = point2;
                  }
                  convertedPointCount++;
                  if (convertedPointCount % progressIncrement == 0) {
                     int progress = (int)(100.0 * ((double)convertedPointCount / (double)pointToConvertCount));
                     pbarUnitConversion.Value = progress;
                     pbarUnitConversion.StatusBar.Refresh();
                     lblStatus.Text = string.Format(progressFormat, convertedPointCount, pointToConvertCount);
                  }
               }
            }
         }

         if (convertedPointCount > 0) { procced = true; }
         return procced;
      }

      /// <summary>
      /// Converts to seconds. For example, 90 minutes give 5400, which ConvertToUnitX turns into
      /// 1.5 hours. Unknown units pass through unchanged.
      /// </summary>
      public float ConvertToBaseUnitX(float fromValue, GraphOptions.AxisXUnitEnum currenUnit) {
         float retValue = 0;
         switch (currenUnit) {
            case GraphOptions.AxisXUnitEnum.Seconds:
               retValue = (float)(fromValue);
               break;
            case GraphOptions.AxisXUnitEnum.Minutes:
               retValue = (float)(fromValue * 60);
               break;
            case GraphOptions.AxisXUnitEnum.Hours:
               retValue = (float)(fromValue * 3600);
               break;
            case GraphOptions.AxisXUnitEnum.Days:
               retValue = (float)(fromValue * 3600 * 24);
               break;
            default:
               retValue = (float)(fromValue);
               break;
         }
         return retValue;
      }
      public float ConvertToUnitX(float fromValue, GraphOptions.AxisXUnitEnum newUnit) {
         float retValue = 0;
         switch (newUnit) {
            case GraphOptions.AxisXUnitEnum.Seconds:
               retValue = (float)fromValue;
               break;
            case GraphOptions.AxisXUnitEnum.Minutes:
               retValue = (float)(fromValue / 60);
               break;
            case GraphOptions.AxisXUnitEnum.Hours:
               retValue = (float)(fromValue / 3600);
               break;
            case GraphOptions.AxisXUnitEnum.Days:
               retValue = (float)(fromValue / 3600 / 24);
               break;
            default:
               retValue = (float)fromValue;
               break;
         }
         return retValue;
      }

      bool ChangeAxisYUnits(lsGraph.lsGraphYUnitEventArgs e) {
         bool procced = false;
         // Choosing the unit already set changes nothing. The item's unit is updated only after
         // both charts converted, and e.Cancel tells the sender whether the change was applied.
         if (e.ItemListElement.Item.Variables[0].Unit == e.UnitId) { return procced; }

         int sampleCount = grGraph1.Chart.ChartGroups[0].ChartData.SeriesList.Count;
         int pointsCount = grGraph1.Chart.ChartGroups[0].ChartData.SeriesList[0].PointData.Length;
         int totalPointToConvert = sampleCount * pointsCount * 2; // *2 for point in real time and in graph
         int convertedPointCounter = 0;
         pbarUnitConversion.Minimum = 0;
         pbarUnitConversion.Maximum = 100;
         pbarUnitConversion.Visible = true;
         lblStatus.Text = string.Format(GetText(HkeytxtUnitConversion), convertedPointCounter, totalPointToConvert);
         lblStatus.Visible = true;

         grGraph1.FormLoad = true;
         grGraph2.FormLoad = true;
         if (ChangeAxisYUnits(grGraph1, e, ref convertedPointCounter, totalPointToConvert) &&
             ChangeAxisYUnits(grGraph2, e, ref convertedPointCounter, totalPointToConvert)) {
            e.ItemListElement.Item.Variables[0].Unit = e.UnitId;
            grGraph1.LegendUpdateEntry(e.ItemListElement, grGraph1.fgLegend, null);
            grGraph2.LegendUpdateEntry(e.ItemListElement, grGraph2.fgLegend, null);
            CreateChartTitle();
            procced = true;
            e.Cancel = false;
         } else {
            procced = false;
            e.Cancel = true;
         }
         grGraph1.FormLoad = false;
         grGraph2.FormLoad = false;

         pbarUnitConversion.Visible = false;
         lblStatus.Visible = false;

         // If in Data View, update the view
         if (GraphMode == WSD9ItemList.GraphModeEnum.DataView) {
            ShowDataView(grdDataView);
         }
         return procced;
      }

      bool ChangeAxisYUnits(lsGraph graph, lsGraph.lsGraphYUnitEventArgs e, ref int convertedPointCount, int pointToConvertCount) {
         bool procced = false;
         ChartDataSeriesCollection ds1 = graph.Chart.ChartGroups[0].ChartData.SeriesList;
         ChartDataSeriesCollection ds2 = graph.Chart.ChartGroups[1].ChartData.SeriesList;

         WSD9Item item = e.ItemListElement.Item;
         if (item == null) { return procced; }
         // The transmitter is reached through the item's parents; the old and new units must both
         // belong to the variable's dimension, or nothing is converted.
         IWSD9Transmitter txm = item.Parent.Parent;
         if (txm == null) { return procced; }
         WSD9Variable var = item.Variables[0];
         if (var == null) { return procced; }
         WSD9Dimension dim = txm.Dimensions.GetDimension(var.Dimension);
         if (dim == null) { return procced; }
         WSD9Unit oldUnit = dim.Units.GetUnit(var.Unit);
         WSD9Unit newUnit = dim.Units.GetUnit(e.UnitId); 
         if (oldUnit == null || newUnit == null) { return procced; }

         string progressFormat = GetText(HkeytxtUnitConversion);
         int progressIncrement = Math.Max(1, (int)((double)pointToConvertCount * 0.05));

         // Only the changed item's series, at its Index in both groups, is converted. Each Y goes
         // from the old unit to the base and then to the new unit.
         ChartDataSeries d1 = ds1[e.ItemListElement.Index];
         ChartDataSeries d2 = ds2[e.ItemListElement.Index];

         int len = d1.PointData.Length;
         for (int i = 0; i < len; i++) {
            PointF point1 = (PointF)d1.PointData[i];
            if (!d1.IsHole(point1.Y)) {
               float value = ConvertToBaseUnitY(oldUnit, point1.Y);
               point1.Y = ConvertToUnitY(newUnit, value);
               d1.PointData[i] = point1;

               PointF point2 = (PointF)d2.PointData[i];
               if (!d2.IsHole(point2.Y)) {
                  point2.Y = point1.Y;
                  d2.PointData[i] = point2;
               }
               convertedPointCount++;
               if (convertedPointCount % progressIncrement == 0) {
                  int progress = (int)(100.0 * ((double)convertedPointCount / (double)pointToConvertCount));
                  pbarUnitConversion.Value = progress;
                  pbarUnitConversion.StatusBar.Refresh();
                  lblStatus.Text = string.Format(progressFormat, convertedPointCount, pointToConvertCount);
               }
            }
         }
         if (convertedPointCount > 0) { procced = true; }
         return procced;
      }

      /// <summary>
      /// Base to display is value * Slope + Offset. For example, Slope 1.8 and Offset 32 turn 100
      /// into 212, and ConvertToBaseUnitY turns 212 back into 100. A null unit gives 0.
      /// </summary>
      private float ConvertToUnitY(WSD9Unit unit, float fromValue) {
         float retValue = 0;
         if (unit != null) {
            retValue = fromValue * (float)unit.Slope + (float)unit.Offset;
         }
         return retValue;
      }

      private float ConvertToBaseUnitY(WSD9Unit unit, float value) {
         float retValue = 0;
         if (unit != null) {
            retValue = (value - (float)unit.Offset) / (float)unit.Slope;
         }
         return retValue;
      }
   }
}
