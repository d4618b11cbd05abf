/*
 * Plots measured meter error points on an XY chart together with red upper and lower limit curves
 * and a black zero line. The caller constructs the form, calls CreateChart to store the meter info
 * and set up series 0 and the axes, then passes points to AddDataPoints. AddDataPoints calls
 * AutoScaleGraph, which sizes both axes from series 0 and the meter data and redraws the limit
 * curves through AddTrumpetCurve. Because those methods dereference MeterInfo and series 0,
 * CreateChart must come before AddDataPoints or a double-click. The window position is restored on
 * load and saved on close through Settings.
 */
using System;
using System.Data;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Microsoft.Win32;
using C1.Win.C1Input;
using C1.Framework;
using C1.Win.C1Ribbon;
using C1.Win.C1Input.Decorators;
using C1.Win.C1InputPanel;
using C1.Win.C1Sizer;
using C1.Win.C1Chart;
using TelsaVan;
using BrateTra;
using C1.Win.C1SuperTooltip;
using C1.Win.C1Command;

namespace BrivaNo
{
    public class WSD9FormErrorGraph : TelsaVan.ChildRibbonForm
    {
        #region Fields

        private System.ComponentModel.IContainer components = null;
        private C1Chart errorChart;

        #endregion

        #region Construction/destruction

        /// <summary>
        /// The axis and error defaults set here are overwritten once CreateChart and AutoScaleGraph
        /// run. ChangeTheme is called after Settings is assigned because it reads it.
        /// </summary>
        public WSD9FormErrorGraph(string formTitle, TelsaVan.WSD9Settings settings, TelsaVan.WSD9Localizer localizer)
        : base()
        {
            this.InitializeComponent();
            this.Text = formTitle;
            this.Settings = settings;
            this.Localizer = localizer;
            this.ErrorBase = 0.2;
            this.ErrorSlope = 5;
            this.XAxisMax = 100;
            this.XAxisMin = 0;
            this.YAxisMax = 1;
            this.YAxisMin = -1;
            this.ChangeTheme();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Eventhandling
        /// <summary>
        /// Paired with the FormClosed handler, this lets the graph reopen where it was last closed.
        /// </summary>
        private void WSD9FormErrorGraph_Load(object sender, System.EventArgs e)
        {
            this.Settings.LoadWindowPosition(this);
        }

        private void WSD9FormErrorGraph_FormClosed(object sender, FormClosedEventArgs e)
        {
            this.Settings.SaveWindowPosition(this);
        }

        #endregion

        #region Properties


        /// <summary>
        /// Gives callers direct access to the chart for adjustments beyond what this form sets up.
        /// </summary>
        public C1Chart ErrorChart
        {
            get
            {
                return this.errorChart;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Replaces all chart functions with three curves over xMin..xMax: the upper limit y = E +
        /// Z/x, the lower limit y = -E - Z/x and the zero line. E is ErrorLimit. When the X axis is
        /// in percent, Z is ZeroStabilityErrorLimit times 100. For example, E = 0.2 and Z = 0.001
        /// give "0.2+(0.1/x)", which is 0.21 at x = 10. The flag is read from this.MeterInfo, while
        /// the values come from the meterInfo parameter.
        /// </summary>
        public void AddTrumpetCurve(WSD9MeterInfo meterInfo, double xMin, double xMax)
        {
            double zeroStability = 0;
            string yFormula = String.Empty;

            this.errorChart.ChartGroups[0].ChartData.FunctionsList.Clear();

            YFunction fn = new YFunction();
            fn.CodeType = FunctionCodeTypeEnum.Basic;

            // In flow units, the zero-stability term is the maximum flow rate, converted to the
            // unit of item 59's first variable, times the zero-stability limit. If item 59 is
            // absent, zeroStability stays 0 and the upper formula stays empty.
            if (this.MeterInfo.FlowUnitsInErrorGraph)
            {
                WSD9Item item = meterInfo.Transmitter.Items.GetItem(59);
                if (item != null)
                {
                    zeroStability = (meterInfo.MaxFlowRate.ToUnit(item.Variables[0].Unit) * meterInfo.ZeroStabilityErrorLimit.ToUnit());
                    yFormula = string.Format("{0}+({1}/x)", meterInfo.ErrorLimit.ToUnit().ToString(), zeroStability.ToString());
                }
                    
            }

            else
            {
                yFormula = string.Format("{0}+({1}/x)", meterInfo.ErrorLimit.ToUnit().ToString(), (meterInfo.ZeroStabilityErrorLimit.ToUnit() * 100).ToString());
            }

            fn.MinX = xMin;
            fn.MaxX = xMax;
            fn.LineStyle.Color = Color.Red;
            fn.LineStyle.Thickness = 1;
            // ToString follows the current culture, which may write a decimal comma; the function
            // text is given dots instead.
            fn.CodeText = yFormula.Replace(",", ".");
            this.errorChart.ChartGroups[0].ChartData.FunctionsList.Add(fn);
            fn = null;

            fn = new YFunction();
            fn.CodeType = FunctionCodeTypeEnum.Basic;

            if (this.MeterInfo.FlowUnitsInErrorGraph)
            {
                yFormula = string.Format("-{0}-({1}/x)", meterInfo.ErrorLimit.ToUnit().ToString(), zeroStability.ToString());
            }
            else
            {
                yFormula = string.Format("-{0}-({1}/x)", meterInfo.ErrorLimit.ToUnit().ToString(), (meterInfo.ZeroStabilityErrorLimit.ToUnit() * 100).ToString());
            }
            fn.MinX = xMin;
            fn.MaxX = xMax;
            fn.LineStyle.Color = Color.Red;
            fn.LineStyle.Thickness = 1;
            fn.CodeText = yFormula.Replace(",", ".");
            this.errorChart.ChartGroups[0].ChartData.FunctionsList.Add(fn);
            fn = null;

            fn = new YFunction();
            fn.CodeType = FunctionCodeTypeEnum.Basic;
            // "0*x" draws a flat zero reference line across the same X range as the limits.
            yFormula = "0*x";
            fn.MinX = xMin;
            fn.MaxX = xMax;
            fn.LineStyle.Color = Color.Black;
            fn.LineStyle.Thickness = 1;
            fn.CodeText = yFormula.Replace(",", ".");
            this.errorChart.ChartGroups[0].ChartData.FunctionsList.Add(fn);
            fn = null;

        }

        /// <summary>
        /// Stores the meter info and flow-unit flag that AutoScaleGraph and AddTrumpetCurve later
        /// read. It clears the existing series and creates series 0, which holds the measured
        /// points as unconnected green symbols. The header text is set but kept hidden.
        /// </summary>
        public void CreateChart(string graphTitle, string xTitle, string yTitle, WSD9MeterInfo meterInfo)
        {

            this.MeterInfo = meterInfo;
            this.ErrorSlope = meterInfo.ErrorLimit.ToUnit();
            this.ErrorBase = meterInfo.ZeroStabilityErrorLimit.ToUnit();
            this.XAxisInFlowRateUnits = meterInfo.FlowUnitsInErrorGraph;

            this.errorChart.ChartGroups.Group0.ChartType = Chart2DTypeEnum.XYPlot;

            ChartDataSeriesCollection chartSeries = this.errorChart.ChartGroups[0].ChartData.SeriesList;
            chartSeries.Clear();
            ChartDataSeries series0 = chartSeries.AddNewSeries();

            series0.SymbolStyle.Color = Color.Green;
            series0.SymbolStyle.OutlineColor = Color.Black;
            series0.LineStyle.Pattern = LinePatternEnum.None;
            // {#XVAL} and {#YVAL} are chart tooltip placeholders filled with the hovered point's
            // values.
            series0.TooltipText = string.Format("{0} = {1}\r\n{2} = {3}", xTitle, "{#XVAL}", yTitle, "{#YVAL}");
            this.errorChart.ToolTip.Enabled = true;


            //Captions
            this.errorChart.Header.Visible = false;
            this.errorChart.Header.Text = graphTitle;

            Axis axisX = this.errorChart.ChartArea.AxisX;
            axisX.Text = xTitle;
            axisX.AnnoFormat = FormatEnum.NumericManual;
            axisX.GridMajor.Visible = true;

            Axis axisY = this.errorChart.ChartArea.AxisY;
            axisY.Text = yTitle;
            axisY.AnnoFormat = FormatEnum.NumericManual;
            axisY.AnnoFormatString = "##0.#0,";
            axisY.GridMajor.Visible = true;
            this.errorChart.ChartArea.Style.BackColor = Color.White;
            this.errorChart.BackColor = Color.Transparent;
            this.errorChart.ChartArea.AxisX.ForeColor = Color.DarkSlateGray;
            this.errorChart.ChartArea.AxisY.ForeColor = Color.DarkSlateGray;
            this.errorChart.ChartArea.AxisY2.ForeColor = Color.DarkSlateGray;
            this.errorChart.ChartArea.AxisX.GridMajor.Color = Color.LightGray;
            this.errorChart.ChartArea.AxisX.GridMinor.Color = Color.LightGray;
            this.errorChart.ChartArea.AxisY.GridMajor.Color = Color.LightGray;
            this.errorChart.ChartArea.AxisY.GridMinor.Color = Color.LightGray;
            this.errorChart.ChartArea.AxisY2.GridMajor.Color = Color.LightGray;
            this.errorChart.ChartArea.AxisY2.GridMinor.Color = Color.LightGray;
        }

        /// <summary>
        /// Replaces, not appends, the points of the given series. An out-of-range index leaves all
        /// data untouched but still rescales. The method returns true in every case.
        /// </summary>
        public bool AddDataPoints(int seriesIndex, PointF[] dataPoints)
        {
            ChartDataSeriesCollection chartSeries = this.errorChart.ChartGroups[0].ChartData.SeriesList;

            if (seriesIndex >= 0 && seriesIndex < chartSeries.Count)
            {
                ChartDataSeries series = chartSeries[seriesIndex];
                series.PointData.Clear();
                series.PointData.CopyDataIn(dataPoints);
            }
            this.AutoScaleGraph(true);
            return true;
        }

        /// <summary>
        /// Repaint is off until the end, so axis changes and curve rebuilding are drawn once.
        /// </summary>
        public void AutoScaleGraph(bool autoScale)
        {
            this.errorChart.Repaint = false;
            this.errorChart.ChartArea.AxisX.AutoMin = autoScale;
            this.errorChart.ChartArea.AxisX.AutoMax = autoScale;
            this.errorChart.ChartArea.AxisY.AutoMin = autoScale;
            this.errorChart.ChartArea.AxisY.AutoMax = autoScale;
            this.errorChart.ChartArea.AxisX.AutoOrigin = true;
            this.errorChart.ChartArea.AxisY.AutoOrigin = true;
            this.errorChart.ChartArea.AxisX.AutoMin = false;
            this.errorChart.ChartArea.AxisX.AutoMax = false;
            this.errorChart.ChartArea.AxisY.AutoMin = false;
            this.errorChart.ChartArea.AxisY.AutoMax = false;

            //Don't need X axis max calulations when we're using flowrate units on the X axis - we want to scale to whatever flowrate we have
            ChartDataSeriesCollection chartSeries = this.errorChart.ChartGroups[0].ChartData.SeriesList;
            // The X maximum becomes the larger of the data maximum and the meter's maximum flow
            // rate, converted to item 59's unit when that item exists. XAxisMin keeps its previous
            // value, which is 0 unless a caller changed it.
            if (this.XAxisInFlowRateUnits)
            {
                WSD9Item item = this.MeterInfo.Transmitter.Items.GetItem(59);
                double maxX = chartSeries[0].MaxX;
                if (item != null)
                {
                    double actMax = this.MeterInfo.MaxFlowRate.ToUnit(item.Variables[0].Unit);
                    if (maxX < actMax)
                    {
                        maxX = actMax;
                    }
                }
                this.errorChart.ChartArea.AxisX.AutoMax = true;
                this.errorChart.ChartArea.AxisX.AutoMin = false;
                // This assigns the x axis minimum; the x maximum follows the data automatically.
                this.errorChart.ChartArea.AxisX.Min = this.XAxisMin;
                this.XAxisMax = maxX;
            }
            else
            {
                this.errorChart.ChartArea.AxisX.AutoMax = false;
                this.errorChart.ChartArea.AxisX.AutoMin = false;
                // The percent axis starts at 0 to 100 and grows in steps of 10 until it covers the
                // data; for example, a maximum of 123 gives 0..130.
                double maxX = chartSeries[0].MaxX;
                this.XAxisMax = 100;
                this.XAxisMin = 0;
                double XStepAxis = 10;
                while (maxX > this.XAxisMax)
                {
                    this.XAxisMax = this.XAxisMax + XStepAxis;
                }
                this.errorChart.ChartArea.AxisX.Min = this.XAxisMin;
                this.errorChart.ChartArea.AxisX.Max = this.XAxisMax;
            }

            // The Y range is symmetric around zero. It starts at ±1 and grows by 0.5 until it
            // covers the largest absolute error. For example, a maximum of 0.3 and a minimum of
            // -1.7 give 1.7, so the axis becomes -2..2.
            double maxY = chartSeries[0].MaxY;
            double minY = chartSeries[0].MinY;
            this.YAxisMax = 1;
            this.YAxisMin = -1;
            double YStepAxis = 0.5;

            double maxVal = System.Math.Max(maxY, System.Math.Abs(minY));
            while (maxVal > this.YAxisMax)
            {
                this.YAxisMax = this.YAxisMax + YStepAxis; 
            }

            this.YAxisMin = -this.YAxisMax;

            this.errorChart.ChartArea.AxisY.Min = this.YAxisMin;
            this.errorChart.ChartArea.AxisY.Max = this.YAxisMax;

            // The limit curves are rebuilt to span exactly the new X range.
            this.AddTrumpetCurve(this.MeterInfo, this.XAxisMin, this.XAxisMax);
            this.errorChart.Repaint = true;
        }

        #endregion

        #region private functions

        private void ChangeTheme()
        {
            this.Settings.SetWindowTheme(this);
        }
        #endregion

        #region Properties
        public TelsaVan.WSD9Localizer Localizer { get; set; }

        public TelsaVan.WSD9Settings Settings { get; set; }

        public double ErrorBase { get; set; }

        public double ErrorSlope { get; set; }

        /// <summary>
        /// Set by AutoScaleGraph and used as the right end of the limit curves.
        /// </summary>
        public double XAxisMax { get; set; }

        public double XAxisMin { get; set; }

        public double YAxisMax { get; set; }

        public double YAxisMin { get; set; }

        /// <summary>
        /// Copied from the meter info in CreateChart; it chooses the X scaling branch in
        /// AutoScaleGraph.
        /// </summary>
        public bool XAxisInFlowRateUnits { get; set; }

        public WSD9MeterInfo MeterInfo { get; set; }

        #endregion

        #region EventHandling

        /// <summary>
        /// Restores the computed scaling after the user has zoomed or moved the chart, since
        /// interaction is enabled in the designer.
        /// </summary>
        private void errorChart_DoubleClick(object sender, EventArgs e)
        {
            this.AutoScaleGraph(true);
        }

        #endregion

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WSD9FormErrorGraph));
            this.errorChart = new C1.Win.C1Chart.C1Chart();
            ((System.ComponentModel.ISupportInitialize)(this.errorChart)).BeginInit();
            this.SuspendLayout();
            // 
            // errorChart
            // 
            this.errorChart.BackColor = System.Drawing.Color.Transparent;
            this.errorChart.Dock = System.Windows.Forms.DockStyle.Fill;
            this.errorChart.Interaction.Enabled = true;
            this.errorChart.Location = new System.Drawing.Point(0, 0);
            this.errorChart.Name = "errorChart";
            this.errorChart.PropBag = resources.GetString("errorChart.PropBag");
            this.errorChart.Size = new System.Drawing.Size(545, 501);
            this.errorChart.TabIndex = 0;
            this.errorChart.DoubleClick += new System.EventHandler(this.errorChart_DoubleClick);
            // 
            // WSD9FormErrorGraph
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundColor = System.Drawing.Color.FromArgb(246, 246, 246);
            this.ClientSize = new System.Drawing.Size(545, 501);
            this.Controls.Add(this.errorChart);
            this.Name = "WSD9FormErrorGraph";
            this.Text = "WSD9FormErrorGraph";
            this.VisualStyleHolder = C1.Win.C1Ribbon.VisualStyle.Custom;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.WSD9FormErrorGraph_FormClosed);
            this.Load += new System.EventHandler(this.WSD9FormErrorGraph_Load);
            ((System.ComponentModel.ISupportInitialize)(this.errorChart)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
