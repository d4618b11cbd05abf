/*
 * Hosts a dual-graph control in a window that keeps its position and docking-tab layout between
 * sessions. The constructor stores settings, localizer, title and item list, applies theme and
 * culture, then initializes the graph control and restores its docking layout, rebuilding the
 * control once if that restore fails. Callers feed data through AddDataPoints, AppendDataPoints
 * and ClearDataPoints. Shown refreshes the chart title and x axes, and FormClosing saves the
 * window position, the control's item list and the docking layout.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

using C1.Win.C1Ribbon;
using C1.Win.C1Chart;
using C1.Win.C1Chart.Axis2DProperties;

using TelsaVan;
using BrateTra;

namespace BrivaNo
{
    public class WSD9FormGraph : TelsaVan.ChildRibbonForm
    {
        #region contants
        const string HSecForm = "WSD9FormGraph";
        const string FN_GRAPH_LAYOUT = "_calGraphLayout.xml";
        #endregion

        private System.ComponentModel.IContainer components = null;
        private BrateTra.lsDualGraph dgGraph;

        public WSD9FormGraph(TelsaVan.WSD9Settings settings, TelsaVan.WSD9Localizer localizer, TelsaVan.WSD9Transmitters transmitters,
                             String graphLayoutFile, C1.Win.C1Ribbon.VisualStyle visualStyle, string graphReportDefFileName,
                             TelsaVan.WSD9ItemList itemList, string title)
        {
            InitializeComponent();

            // Boundle some attributes and variables
            Settings = settings;
            Localizer = localizer;
            Title = title;
            ItemList = itemList;

            ChangeTheme();

            // Important: Please be aware here that initializing the dual-graph has to be done after init settings, localizer and load theme
            dgGraph.Initialize(settings, localizer, transmitters, graphLayoutFile, visualStyle, graphReportDefFileName, itemList);

            // restore tab layout of docking panel
            string path = BrateTra.Globals.GraphLayoutFileName;
            // Both this restore and the save in FormClosing use
            // BrateTra.Globals.GraphLayoutFileName, not the graphLayoutFile argument, which is
            // passed only to Initialize.
            if (! dgGraph.RestoreDockingTabLayout(this, path))
            { 
                // snd call for InitializeComponent if errors occur in layout restore
                // required to overcome bug with docking panel in 8x
                // The first graph goes, or it would stay in front of the new one, empty.
                Controls.Remove(dgGraph);
                // Running InitializeComponent again puts a new lsDualGraph into dgGraph and into
                // Controls, so it has to be initialized again with the same arguments; no second
                // layout restore is attempted.
                InitializeComponent();
                dgGraph.Initialize(settings, localizer, transmitters, graphLayoutFile, visualStyle, graphReportDefFileName, itemList);
            }

            // switch to black and white mode
            dgGraph.SetBlackAndWhiteChart();

        }

        #region Properties

        public WSD9Settings Settings { get; set; }
        public WSD9Localizer Localizer { get; set; }

        public string Title { get; set; }

        public WSD9ItemList ItemList { get; set; }

        public BrateTra.lsDualGraph GraphControl
        {
            get { return dgGraph; }
        }

        #endregion

        #region Form events

        private void WSD9FormGraph_Load(object sender, EventArgs e)
        {
            // Load form position info (form always opens at default positon - normalized)
            if (Settings != null)
            { 
                Settings.LoadWindowPosition(this);
            }
        }

        private void WSD9FormGraph_FormClosed(object sender, FormClosedEventArgs e)
        {

        }

        /// <summary>
        /// On every close, saves the window position when Settings exists, copies the control's
        /// item list into ItemList so callers can still read it after the form closes, and writes
        /// the docking layout to the shared layout file.
        /// </summary>
        private void WSD9FormGraph_FormClosing(object sender, FormClosingEventArgs e)
        {
            // save form position info
            if (Settings != null)
            {
                Settings.SaveWindowPosition(this);
            }

            // Store current item list
            ItemList = dgGraph.ItemList;

            // save tab layout of docking panel
            string path = BrateTra.Globals.GraphLayoutFileName;
            dgGraph.SaveDockingTabLayout(this, path);
        }

        private void WSD9FormGraph_Shown(object sender, EventArgs e)
        {
            UpdateGraph();
        }

        #endregion

        #region Private helpers

        private void SetLanguage()
        {
            // The caption is the title passed to the constructor, not a localized text.
            Text = Title;
        }

        private string GetText(string key)
        {
            return Localizer.GetText(HSecForm, key);
        }

        private void ChangeTheme()
        {
            Settings.SetWindowTheme(this);
            Thread.CurrentThread.CurrentCulture = new CultureInfo(Settings.UICultureName);
            SetLanguage();
        }

        #endregion

        /// <summary>
        /// Delegates to the control, where seriesIndex selects the one series that receives the
        /// whole array.
        /// </summary>
        public bool AddDataPoints(int seriesIndex, PointF[] dataPoints)
        {
            return dgGraph.AddDataPoints(seriesIndex, dataPoints);
        }

        // Add castImpactData at last time-point
        public bool AppendDataPoints(float sampleCounter, PointF[] dataPoints) 
        {
            // Each point's array index serves as its series index, and the same point goes to
            // Graph1 and Graph2 at sampleCounter. Example: two points send point 0 to series 0 and
            // point 1 to series 1 in each graph. ret holds only the combined result for the last
            // point, and stays false for an empty array.
            bool ret = false;
            dgGraph.RepaintGraphs(false);
            for (int i = 0; i < dataPoints.Length; i++)
            {
                // Get x,y from array of array of data points
                ret = dgGraph.Graph1.AppendData(sampleCounter, i, dataPoints[i].X, dataPoints[i].Y);
                ret &= dgGraph.Graph2.AppendData(sampleCounter, i, dataPoints[i].X, dataPoints[i].Y);
            }
            dgGraph.RepaintGraphs(true);
            return ret;
        }

        /// <summary>
        /// Clears by having the control rebuild its graphs from the given item list through
        /// CreateGraph.
        /// </summary>
        public void ClearDataPoints(WSD9ItemList itemList)
        {
            dgGraph.CreateGraph(itemList);
        }

        /// <summary>
        /// Called from Shown so that the title and axis synchronization are applied once the form
        /// is visible.
        /// </summary>
        public void UpdateGraph()
        {
            dgGraph.CreateChartTitle();
            dgGraph.SynchronizeXAxes();
        }

        #region Designer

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
            this.dgGraph = new BrateTra.lsDualGraph();
            this.SuspendLayout();
            // 
            // dgGraph
            // 
            this.dgGraph.BackupFileName = null;
            this.dgGraph.Changed = false;
            this.dgGraph.ClosingMe = false;
            this.dgGraph.DlogTimer = null;
            this.dgGraph.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgGraph.GraphMode = default(TelsaVan.WSD9ItemList.GraphModeEnum);
            this.dgGraph.Location = new System.Drawing.Point(0, 0);
            this.dgGraph.Name = "dgGraph";
            this.dgGraph.Size = new System.Drawing.Size(583, 445);
            this.dgGraph.TabIndex = 0;
            // 
            // WSD9FormGraph
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundColor = System.Drawing.Color.FromArgb(246, 246, 246);
            this.ClientSize = new System.Drawing.Size(583, 445);
            this.Controls.Add(this.dgGraph);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WSD9FormGraph";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "WSD9FormGraph";
            this.VisualStyleHolder = C1.Win.C1Ribbon.VisualStyle.Custom;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.WSD9FormGraph_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.WSD9FormGraph_FormClosed);
            this.Load += new System.EventHandler(this.WSD9FormGraph_Load);
            this.Shown += new System.EventHandler(this.WSD9FormGraph_Shown);
            this.ResumeLayout(false);
        }

        #endregion

    } // eof public class WSD9FormGraph
} // eof BrivaNo
