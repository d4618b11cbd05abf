/*
 * Hosts a C1Chart with two chart groups. Group 0 draws against the left Y axis and group 1 against
 * the right one, and each holds one series per item list element. The side-panel controls are not
 * created here: the DockingTab setter finds them by name in the tab's parent and wires their
 * events, so GraphType, DockingTab and ItemList must be set before CreateGraph builds the trend
 * lines, axis titles, legend, statistics and colours grids. GraphType decides whether an element's
 * VisibilityChart1 or VisibilityChart2 drives this graph. AppendData writes every sample into both
 * groups, and the legend checkboxes choose which group shows a series. Mouse and transform
 * handlers keep the Transforming/Transformed flags that let ChartChanged compute statistics over
 * the whole series or only over the zoomed window.
 */
using System;
using System.Collections.Generic;
using TelsaVan;
using C1.Win.C1Chart;
using C1.Win.C1FlexGrid;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using C1.Win.C1Ribbon;

namespace BrateTra
{
	/// <summary>
	/// Graph control
	/// </summary>
	public class lsGraph : System.Windows.Forms.UserControl
	{
        #region ENUMS
        /// <summary>
        /// Colors used in chart
        /// </summary>
        public enum ChartColorsEnum
        {
            /// <summary>
            /// Numbering starts at 1, so ChartBackground, Axis and Grid line up with rows 1, 2 and
            /// 3 of the colours grid, below its fixed header row 0. fgColors_CellButtonClick
            /// switches on those same row numbers.
            /// </summary>
            ChartBackground = 1, Axis, Grid
        }
        /// <summary>
        /// Column indices of the legend grid. The values are cast to int wherever a cell is read or
        /// written.
        /// </summary>
        private enum fgLegendColNamesEnum
        {
            /// <summary>
            /// ColumnCount comes last, so its value (5) equals the number of real columns and is
            /// used to size the grid. VisibleY1 and VisibleY2 are the two checkbox columns, 0 and
            /// 1.
            /// </summary>
            VisibleY1 = 0, VisibleY2, TxmName, ItemName, Unit, ColumnCount
        }
        /// <summary>
        /// Graph type
        /// </summary>
        public enum GraphTypeEnum
        {
            /// <summary>
            /// Primary graph - Y axis (left side)
            /// </summary>
            Primary = 0,
            /// <summary>
            /// Secondary graph - Y axis (right side)
            /// </summary>
            Secondary,
        }
        /// <summary>
        /// Not referenced by the methods below.
        /// </summary>
        public enum StatDisplayEnum
		{
			HideStatistics = 1,
			/// <summary>
			/// ShowStatistics is 0, so it is the default value of an uninitialised field of this
			/// enum.
			/// </summary>
			ShowStatistics = 0
		}
        /// <summary>
        /// Column indices of the statistics grid. Column 0 holds the checkbox that selects which
        /// trend line is drawn, and ColumnCount (3) sizes the grid.
        /// </summary>
        private enum fgStatisticsColNamesEnum
        {
            SlopeVisible = 0, Name, Value, ColumnCount
        }
        /// <summary>
        /// Row indices of the statistics grid. Header is the fixed row 0 and the seven statistics
        /// take rows 1 to 7, which is why StatisticsInit sets eight rows. Handlers cast a clicked
        /// row number straight to this enum, so the order must match the rows StatisticsInit
        /// writes.
        /// </summary>
        private enum fgStatisticsRowNamesEnum
        {
            /// <summary>
            /// Only Average, Minimum, Maximum and Slope get a checkbox. Range, StdDev and Offset
            /// are display-only rows.
            /// </summary>
            Header = 0, Average, Range, Minimum, Maximum, StdDev, Slope, Offset
        }

        #endregion

		#region Variables
        /// <summary>
        /// Tooltip text given to every series when ShowDataToolTip is on. C1Chart replaces the
        /// placeholders with the series text and the x and y values of the point under the mouse,
        /// one per line.
        /// </summary>
        public const string DataSeriesToolTipFormat = "{#TEXT}\r\nx = {#XVAL}\r\ny = {#YVAL}";

		// constants for INI file keys
		private const string HSecGraph = "DualGraphForm";
		private const string HKEY_STATISTICS = "Stats";
		private const string HKEY_VISIBLE = "Visible";
		private const string HKEY_STATISTICS_PANEL = "StatisticsPanel";
		private const string HKEY_GRIDDEFINITIONS = "GridDefinition";

		// axis tab
		private const string HKeypageAxesText = "pageAxesText";
		private const string HKeypageAxesTTip = "pageAxesTTip";
		/// <summary>
		/// The legend captions are fetched from Globals.Localizer under the HSecGraph section. The
		/// digit in each key is the legend column it labels, in fgLegendColNamesEnum order.
		/// </summary>
		private const string HKeyfgLegendCol0 = "fgLegendCol0";
		private const string HKeyfgLegendCol1 = "fgLegendCol1";
		private const string HKeyfgLegendCol2 = "fgLegendCol2";
		private const string HKeyfgLegendCol3 = "fgLegendCol3";
		private const string HKeyfgLegendCol4 = "fgLegendCol4";

		// colors tab
		private const string HKeypageColorsText = "pageColorsText";
		private const string HKeypageColorsTTip = "pageColorsTTip";
		/// <summary>
		/// Caption of the single colours column. The Row1 to Row3 keys give the label appended
		/// after the colour name in rows 1 to 3: background, axis and grid.
		/// </summary>
		private const string HKeyfgColorsCol0 = "fgColorsCol0";
		private const string HKeyfgColorsRow1 = "fgColorsRow1";
		private const string HKeyfgColorsRow2 = "fgColorsRow2";
		private const string HKeyfgColorsRow3 = "fgColorsRow3";

        // statistics tab
		private const string HKeypageStatisticsText = "pageStatisticsText";
		private const string HKeypageStatisticsTTip = "pageStatisticsTTip";
		/// <summary>
		/// Captions of the three statistics columns. The Cel keys below label rows 1 to 7 in the
		/// Name column, from Average down to Offset.
		/// </summary>
		private const string HkeyFgStatisticsCol0 = "fgStatisticsCol0";
		private const string HkeyFgStatisticsCol1 = "fgStatisticsCol1";
		private const string HkeyFgStatisticsCol2 = "fgStatisticsCol2";
		private const string HkeyFgStatisticsCel10 = "fgStatisticsCel10";
		private const string HkeyFgStatisticsCel20 = "fgStatisticsCel20";
		private const string HkeyFgStatisticsCel30 = "fgStatisticsCel30";
		private const string HkeyFgStatisticsCel40 = "fgStatisticsCel40";
		private const string HkeyFgStatisticsCel50 = "fgStatisticsCel50";
		private const string HkeyFgStatisticsCel60 = "fgStatisticsCel60";
		private const string HkeyFgStatisticsCel70 = "fgStatisticsCel70";

        /// <summary>
        /// Step by which AppendData grows a series. When a sample index reaches the current length,
        /// for example index 32 with length 32, the length becomes 64. Growth is a single step per
        /// call, so sample counters are expected to arrive in increasing order.
        /// </summary>
        private const int POINT_INCREMENT = 32;
        private const int MAX_DATASERIES = 8;
        private const int MIN_PANELWIDTH = 240;

        /// <summary>
        /// Backing field of DockingTab. A non-null value means the side-panel controls have been
        /// found and their events wired.
        /// </summary>
        private C1.Win.C1Command.C1DockingTab mDockingTab;
        /// <summary>
        /// Backing field of ItemList. Its elements map to chart series by position and by
        /// element.Index.
        /// </summary>
        private WSD9ItemList mItemList;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Created in InitializeComponent. Group 0 of this chart feeds the left Y axis and group 1
        /// the right one.
        /// </summary>
        private C1.Win.C1Chart.C1Chart grGraph;
        /// <summary>
        /// Stored only while a DockingTab is set. Otherwise the getter reports Office2010Blue.
        /// </summary>
        private C1.Win.C1Ribbon.VisualStyle mVisualStyle = C1.Win.C1Ribbon.VisualStyle.Office2010Blue;
        /// <summary>
        /// Starts true, but nothing applies it to the series until ShowDataToolTip is assigned,
        /// because only the setter calls HandleShowDataToolTips.
        /// </summary>
        private bool mShowDataToolTip = true;
        #endregion

        /// <summary>
        /// This event is triggered when the user changes the color of the chart
        /// </summary>
        public event OnChartColorsChangedEventHandler OnChartColorsChanged;
        /// <summary>
        /// This event is triggered when the user changes the color of the axis
        /// </summary>
        public event OnAxisColorChangedEventHandler OnAxisColorChanged;
        /// <summary>
        /// This event is triggered when the user changes the unit of the Y axis
        /// </summary>
        public event OnYUnitChangedEventHandler OnYUnitChanged;
        /// <summary>
        /// This event is triggered when user double click on the graph, asking for graph reset
        /// </summary>
        public event GraphResetEventHandler OnGraphReset;
        /// <summary>
        /// This event is triggered when the user changes the graph, and requires sync with parent form
        /// </summary>
        public event GraphSyncRequestEventHandler OnGraphSyncRequest;

        #region Properties
        /// <summary>
        /// flag that indicated the changes to the visuals are triggered by itself
        /// Note: to avoid recusion
        /// </summary>
        public bool ItsMe { get; set; }

        /// <summary>
        /// Default constructor
        /// </summary>
        public lsGraph()
        {
            // While FormLoad is true, grGraph_ChartChanged returns at once. CreateGraph clears the
            // flag after the panel has been built.
            FormLoad = true;
            ItsMe = false;
            InitializeComponent();
            // GraphType has to be final before DockingTab is assigned. That setter uses it to
            // choose the numbered controls and to decide whether to subscribe to the shared
            // colours grid.
            GraphType = GraphTypeEnum.Primary;
            // Four decimals give the "F4" format for statistics and "G5" for slope and offset. For
            // example, a mean of 12.345678 shows as 12.3457.
            StatDecimals = 4;
        }
        /// <summary>
        /// The list whose elements become the chart series, legend rows and combo entries.
        /// </summary>
        public WSD9ItemList ItemList
        {
            get { return mItemList; }
            set
            {
                mItemList = value;
                // The title and note boxes only exist once DockingTab has been bound. Before that,
                // only the field is stored, and UpdateControlPanel copies the texts later.
                if (mItemList != null && DockingTab != null)
                {
                    txtGraphNote.Text = ItemList.Note;
                    txtGraphTitle.Text = ItemList.Title;
                }
            }
        }

        /// <summary>
        /// Exposes the chart so the parent form can read or adjust its axes and groups.
        /// </summary>
        public C1.Win.C1Chart.C1Chart Chart { get { return grGraph; } }
        /// <summary>
        /// Set by grGraph_Transform and cleared on each left mouse down. While true, chart changes
        /// compute statistics only over the window saved in TransformScale.
        /// </summary>
        public bool Transformed { get; set; }
        /// <summary>
        /// True between a left mouse down and the matching mouse up. grGraph_ChartChanged skips
        /// panel updates during that time.
        /// </summary>
        public bool Transforming { get; set; }
        /// <summary>
        /// Holds the axis ranges of the last zoom or pan, which the windowed statistics use.
        /// </summary>
        private TransformEventArgs TransformScale { get; set; }
        /// <summary>
        /// Number of decimals in the statistics grid. Slope and offset use one more significant
        /// digit.
        /// </summary>
        public byte StatDecimals { get; set; }
        /// <summary>
        /// Primary reads VisibilityChart1 and uses controls numbered 1. Secondary reads
        /// VisibilityChart2 and uses controls numbered 2.
        /// </summary>
        public GraphTypeEnum GraphType { get; set; }

		public C1.Win.C1Command.C1DockingTab DockingTab
		{
			get { return mDockingTab; }
			// Assigning a non-null tab binds every side-panel control this graph touches. Most
			// other methods depend on these references.
			set
			{
				mDockingTab = value;
				if (mDockingTab != null)
				{
					// Gives 1 for Primary and 2 for Secondary. For example, a Secondary graph
					// binds "fgLegend2", "fgStatistics2" and "cmbYaxes2", while the pages, colours
					// grid, title, note and axis-scale editor have no suffix and are shared by
					// both graphs.
					int graphIndex = GetGraphDisplayIndex();
					// Find searches all nested controls. Indexing [0] throws if no control has
					// that name, so the tab's parent must contain every name looked up here.
					dtpageAxes = mDockingTab.Parent.Controls.Find("dtpageAxes", true)[0] as C1.Win.C1Command.C1DockingTabPage;
					fgLegend = mDockingTab.Parent.Controls.Find($"fgLegend{graphIndex:D}", true)[0] as C1FlexGrid;
					dtpageStatistics = mDockingTab.Parent.Controls.Find("dtpageStatistics", true)[0] as C1.Win.C1Command.C1DockingTabPage;
					fgStatistics = mDockingTab.Parent.Controls.Find($"fgStatistics{graphIndex:D}", true)[0] as C1FlexGrid;
					cmbYaxes = mDockingTab.Parent.Controls.Find($"cmbYaxes{graphIndex:D}", true)[0] as System.Windows.Forms.ComboBox;
					// The colours page is looked up under the name "dtpageOptions".
					dtpageColors = mDockingTab.Parent.Controls.Find("dtpageOptions", true)[0] as C1.Win.C1Command.C1DockingTabPage;
					fgColors = mDockingTab.Parent.Controls.Find("fgColors", true)[0] as C1FlexGrid;
					txtGraphNote = mDockingTab.Parent.Controls.Find("txtGraphNote", true)[0] as TextBox;
					txtGraphTitle = mDockingTab.Parent.Controls.Find("txtGraphTitle", true)[0] as TextBox;
					AutoScaleEditor = mDockingTab.Parent.Controls.Find("asEditor", true)[0] as lsAxisScale;

					// subscribe to events
					fgLegend.CellButtonClick += fgLegend_CellButtonClick;
					fgLegend.CellChecked += fgLegend_CellChecked;
					fgLegend.MouseDoubleClick += FgLegend_MouseDoubleClick;
					fgLegend.AfterEdit += FgLegend_AfterEdit;
					cmbYaxes.SelectedIndexChanged += cmbYaxes_SelectedIndexChanged;
					fgStatistics.CellChecked += fgStatistics_CellChecked;
					// fgColors is shared by both graphs, so only the primary graph reacts to its
					// buttons. A single click therefore opens a single colour dialog and applies
					// to the primary chart.
					if (GraphType == GraphTypeEnum.Primary)
					{
						fgColors.CellButtonClick += fgColors_CellButtonClick;
					}
                    // language changes at runtime
                    SetLanguage();
				}
			}
		}
        /// <summary>
        /// The properties from here to AutoScaleEditor are filled by the DockingTab setter and stay
        /// null until it runs.
        /// </summary>
        public C1.Win.C1Command.C1DockingTabPage dtpageAxes { get; set; }
        public C1.Win.C1FlexGrid.C1FlexGrid fgLegend { get; set; }
        public C1.Win.C1Command.C1DockingTabPage dtpageStatistics { get; set; }
        public C1.Win.C1FlexGrid.C1FlexGrid fgStatistics { get; set; }
        /// <summary>
        /// The selected index is treated as both an element position in ItemList and a series index
        /// in each chart group. It selects whose statistics the grid shows.
        /// </summary>
        public System.Windows.Forms.ComboBox cmbYaxes { get; set; }
        public C1.Win.C1Command.C1DockingTabPage dtpageColors { get; set; }
        public C1.Win.C1FlexGrid.C1FlexGrid fgColors { get; set; }
        public TextBox txtGraphTitle { get; set; }
        public TextBox txtGraphNote { get; set; }
        /// <summary>
        /// Axis-scale editor refreshed by UpdateAutoScaleEditor for the X axis and for this graph's
        /// Y axis.
        /// </summary>
        private lsAxisScale AutoScaleEditor { get; set; }

        public C1.Win.C1Ribbon.VisualStyle VisualStyle
        {
            // Without a bound tab, the getter ignores any stored style and reports the default.
            get
            {
                if (DockingTab != null)
                {
                    return mVisualStyle;
                }
                return C1.Win.C1Ribbon.VisualStyle.Office2010Blue;
            }
            set
            {
                // Values assigned before a tab is bound are dropped, not stored.
                if (DockingTab != null)
                {
                    mVisualStyle = value;
                    // Maps the ribbon style onto the docking tab, where Office2007Black becomes
                    // Office2010Black. All three grids always use the System style. Any other
                    // ribbon style is stored but changes no control.
                    switch (mVisualStyle)
                    {
                        case C1.Win.C1Ribbon.VisualStyle.Office2007Black:
                            DockingTab.VisualStyle = C1.Win.C1Command.VisualStyle.Office2010Black;
                            fgLegend.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.System;
                            fgStatistics.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.System;
                            fgColors.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.System;
                            break;
                        case C1.Win.C1Ribbon.VisualStyle.Office2010Blue:
                            DockingTab.VisualStyle = C1.Win.C1Command.VisualStyle.Office2010Blue;
                            fgLegend.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.System;
                            fgStatistics.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.System;
                            fgColors.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.System;
                            break;
                        case C1.Win.C1Ribbon.VisualStyle.Office2010Silver:
                            DockingTab.VisualStyle = C1.Win.C1Command.VisualStyle.Office2010Silver;
                            fgLegend.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.System;
                            fgStatistics.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.System;
                            fgColors.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.System;
                            break;
                    }
                    // in case the display changed
                    SetLanguage();
                }
            }
        }

        /// <summary>
        /// True from construction until CreateGraph finishes, so chart events raised while the
        /// graph is being built do not refresh the panel.
        /// </summary>
        public bool FormLoad { get; set; }

        /// <summary>
        /// Assigning switches the data tooltips of every series in both groups and the chart's
        /// tooltip at once.
        /// </summary>
        public bool ShowDataToolTip
        {
            get { return mShowDataToolTip; }
            set
            {
                mShowDataToolTip = value;
                HandleShowDataToolTips(mShowDataToolTip);
            }
        }

        #endregion

        public delegate void GraphResetEventHandler(object sender, EventArgs e);
        public delegate void OnChartColorsChangedEventHandler(object sender, lsGraphChartColorsEventArgs e);
        public delegate void OnAxisColorChangedEventHandler(object sender, lsGraphAxisColorEventArgs e);
        public delegate void OnYUnitChangedEventHandler(object sender, lsGraphYUnitEventArgs e);
        public delegate void GraphSyncRequestEventHandler(object sender, EventArgs e);
        private void lsGraph_Load(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Returns false when no tab is bound, otherwise true.
        /// </summary>
        private bool SetLanguage()
        {
            if (DockingTab == null)
            { return false; }
            int graphIndex = GetGraphDisplayIndex();
            return true;
        }


        #region Graph methods
        /// <summary>
        /// Writes the same point at position sampleCounter into series serieIndex of both group 0
        /// and group 1. A series can then move between the left and right axes by changing Display
        /// alone, without copying data. Returns false if any step throws, for example when
        /// serieIndex is past the series count. The group 0 write may already have happened by
        /// then.
        /// </summary>
        public bool AppendData(float sampleCounter, int serieIndex, float xData, float yData)
        {
            bool result = false;
            try
            {
                // 1st graphSet
                ChartDataSeries dataSerie = grGraph.ChartGroups[0].ChartData.SeriesList[serieIndex];
                // The float counter is truncated for indexing, so 5.9 writes to index 5.
                if (((int)sampleCounter) >= dataSerie.PointData.Length)
                {
                    dataSerie.PointData.Length = dataSerie.PointData.Length + POINT_INCREMENT;
                }
                dataSerie.PointData[(int)sampleCounter] = new PointF(xData, yData);
                // 2nd graphSet
                dataSerie = grGraph.ChartGroups[1].ChartData.SeriesList[serieIndex];
                if (((int)sampleCounter) >= dataSerie.PointData.Length)
                {
                    dataSerie.PointData.Length = dataSerie.PointData.Length + POINT_INCREMENT;
                }
                dataSerie.PointData[(int)sampleCounter] = new PointF(xData, yData);

                result = true;
            }
            catch
            {
                // Any failure is reported only through the return value. The exception itself is
                // not passed on.
                result = false;
            }

            return result;
        }
        /// <summary>
        /// Returns a width-by-height bitmap holding a small black-bordered colour square, used as a
        /// swatch in the legend and colours grids. The caller owns the returned image. The Graphics
        /// object is disposed here.
        /// </summary>
        private Image MakeBitmap(Color color, int width, int height)
        {
            // Initialize the bitmap at the correct size
            Bitmap bmpColor = new Bitmap(width, height);
            Graphics graphics = Graphics.FromImage(bmpColor);

            // The square starts 4 px from the top-left corner. DrawRectangle with size 10 covers
            // pixels 4 to 14, and the fill starts at 5 and is 9 px wide, so the colour stays
            // inside the 1 px border of a 16x16 bitmap.
            int cellMargin = 4;
            int wd = cellMargin;
            int ht = cellMargin;
            int cellWd = 10;
            int cellHt = 10;

            // Draw the border
            graphics.DrawRectangle(new Pen(Color.Black), wd, ht, cellWd, cellHt);

            // Fill in the inside
            graphics.FillRectangle(new SolidBrush(color),
                wd + 1, ht + 1, cellWd - 1, cellHt - 1);

            // Clean up
            graphics.Dispose();

            return bmpColor;
        }
        /// <summary>
        /// Builds the combo entry "Title(n): item, unit", where n is the zero-based transmitter
        /// index plus one. For example, transmitter "T" at index 0 with item "Temp" in unit "C"
        /// gives "T(1): Temp, C". The unit comes from the item's first variable only.
        /// </summary>
        public string GetItemFullName(WSD9ItemListElement element)
        {
            string unitName = element.Transmitter.GetUnit(element.Item, element.Item.Variables[0]).Title;
            string tmxName = $"{ element.Transmitter.Title }({ element.Transmitter.Index + 1:D})";
            return $"{tmxName}: {element.Item.TitleForList}, {unitName}";
        }

        /// <summary>
        /// Two levels up is expected to be the dual-graph form. Any other parent type yields null,
        /// and callers then skip synchronisation.
        /// </summary>
        private lsDualGraph GetParentForm()
        {
            return Parent.Parent as lsDualGraph;
        }
        /// <summary>
        /// ShowOnY1 and ShowOnY2 both count as visible. Only Hidden returns false.
        /// </summary>
        public bool GetYAxisVisible(WSD9ItemListElement element)
        {
            if (GraphType == GraphTypeEnum.Primary)
            {
                return element.VisibilityChart1 != WSD9ItemListElement.VisibilityEnum.Hidden ? true : false;
            }
            return element.VisibilityChart2 != WSD9ItemListElement.VisibilityEnum.Hidden ? true : false;
        }
        /// <summary>
        /// This fucntion handles the axis selection changes
        /// </summary>
        public bool SetYAxisVisible(WSD9ItemListElement element, bool visible)
        {
            // Changes only the element's visibility state, never the chart. The return value
            // echoes the requested visibility.
            if (GraphType == GraphTypeEnum.Primary)
            {
                // Showing a series always puts it on the left axis (ShowOnY1), whatever axis it
                // used before.
                if (visible)
                    element.VisibilityChart1 = WSD9ItemListElement.VisibilityEnum.ShowOnY1;
                else
                    element.VisibilityChart1 = WSD9ItemListElement.VisibilityEnum.Hidden;
            }
            else
            {
                // The secondary graph applies the same left-axis rule to VisibilityChart2.
                if (visible)
                    element.VisibilityChart2 = WSD9ItemListElement.VisibilityEnum.ShowOnY1;
                else
                    element.VisibilityChart2 = WSD9ItemListElement.VisibilityEnum.Hidden;
            }

            return visible;
        }
        /// <summary>
        /// Converts the 0-based graph type into the 1-based suffix of the control names, so Primary
        /// gives 1 and Secondary gives 2.
        /// </summary>
        public int GetGraphDisplayIndex()
        {
            return (int)GraphType + 1;
        }
        /// <summary>
        /// Builds everything that depends on the item list, in order. First the trend lines are
        /// created per element in both groups, then the axis titles, a full auto-scale, the legend,
        /// the statistics grid and the colours grid. StatisticsInit comes after the trend lines
        /// because selecting the combo entry reads the slope line. FormLoad is cleared last so
        /// chart changes from the build do not refresh the panel.
        /// </summary>
        public bool CreateGraph()
        {
            bool status = false;
            // Nothing is built until the side panel and the data are both present.
            if (DockingTab == null || ItemList == null)
            { return status; }
            // Emptying both trend lists first keeps a repeated call from adding a second pair per
            // series. The lookups return the first match, so older lines would shadow new ones.
            grGraph.ChartGroups[0].ChartData.TrendsList.Clear();
            grGraph.ChartGroups[1].ChartData.TrendsList.Clear();
            foreach (WSD9ItemListElement element in ItemList)
            {
                CreateGraphChart(element, 0);
                CreateGraphChart(element, 1);
            }
            CreateAxisTitles(grGraph.ChartArea);
            // Also raises OnGraphReset, so listeners learn that the axes were rescaled.
            AutoScale(true);
            LegendInitGrid(fgLegend);
            StatisticsInit();
            ChartColorsInitGrid(fgColors);
            FormLoad = false;
            return status;
        }
        /// <summary>
        /// Adds two hidden trend lines for one element to the given group: a linear fit and a line
        /// retyped later to average, minimum or maximum. An element whose Index has no series in
        /// the group gets no trend lines.
        /// </summary>
        private void CreateGraphChart(WSD9ItemListElement element, int axisIndex)
        {
            ChartDataSeriesCollection seriesCollection = grGraph.ChartGroups[axisIndex].ChartData.SeriesList;

            if (element.Index < seriesCollection.Count)
            {
                //ensure slope and offset trend lines are created
                ChartDataSeries dataSerie = seriesCollection[element.Index];
                // The trend colour is the bitwise complement of the series colour, with alpha
                // kept. For example, (255, 200, 30, 0) becomes (255, 55, 225, 255).
                Color color = Color.FromArgb(dataSerie.LineStyle.Color.A,
                            (byte)~(dataSerie.LineStyle.Color.R),
                            (byte)~(dataSerie.LineStyle.Color.G),
                            (byte)~(dataSerie.LineStyle.Color.B));
                // Polynomial with two terms, which is the straight line y = c0 + c1·x.
                // GetStatistics reads its Coeffs[1] as the slope and Coeffs[0] as the offset.
                // GetTrendLine finds it as the Polynom line of the series.
                TrendLine trendLine = new TrendLine();
                trendLine.SeriesIndex = element.Index;
                trendLine.RegressionOptions.NumTerms = 2;
                trendLine.TrendLineType = TrendLineTypeEnum.Polynom;
                trendLine.Visible = false;
                trendLine.LineStyle.Color = color;
                trendLine.LineStyle.Thickness = 2;
                trendLine.LineStyle.Pattern = LinePatternEnum.Dash;
                // C1Chart shows the fitted formula in place of this placeholder.
                trendLine.Text = "{#FORMULA}";
                grGraph.ChartGroups[axisIndex].ChartData.TrendsList.Add(trendLine);

                // Second line, created as AveY. Later it is switched among AveY, MinY and MaxY.
                // GetTrendLine tells it apart only by its type not being Polynom, so this line
                // must never become Polynom.
                TrendLine trendLine2 = new TrendLine();
                trendLine2.SeriesIndex = element.Index;
                trendLine2.RegressionOptions.NumTerms = 2;
                trendLine2.TrendLineType = TrendLineTypeEnum.AveY;
                trendLine2.Visible = false;
                trendLine2.LineStyle.Color = color;
                trendLine2.LineStyle.Thickness = 2;
                trendLine2.LineStyle.Pattern = LinePatternEnum.Dash;
                trendLine2.Text = "{#FORMULA}";
                grGraph.ChartGroups[axisIndex].ChartData.TrendsList.Add(trendLine2);
            }
        }
        /// <summary>
        /// This function handles when user double click on the graph
        /// </summary>
        public void AutoScale(bool autoScale)
        {
            // Repaint is off while the six axis flags change, so the chart redraws once at the
            // end. ChartChanged also ignores changes while Repaint is false.
            grGraph.Repaint = false;
            grGraph.ChartArea.AxisX.AutoMin = autoScale;
            grGraph.ChartArea.AxisX.AutoMax = autoScale;
            grGraph.ChartArea.AxisY.AutoMin = autoScale;
            grGraph.ChartArea.AxisY.AutoMax = autoScale;
            grGraph.ChartArea.AxisY2.AutoMin = autoScale;
            grGraph.ChartArea.AxisY2.AutoMax = autoScale;
            // AutoOrigin is set only when scaling is turned on. Turning it off leaves the origins
            // as they were.
            if (autoScale)
            {
                grGraph.ChartArea.AxisX.AutoOrigin = true;
                grGraph.ChartArea.AxisY.AutoOrigin = true;
                grGraph.ChartArea.AxisY2.AutoOrigin = true;
            }
            // Raised before Repaint is restored, unlike AutoScaleY and AutoScaleX, which raise the
            // event after redrawing.
            if (OnGraphReset != null) { OnGraphReset.Invoke(this, new EventArgs()); }
            grGraph.Repaint = true;
        }
        /// <summary>
        /// This function handles when user double click on the Y axis
        /// </summary>
        public void AutoScaleY(bool autoScale)
        {
            // Both the left and the right Y axis follow the flag, but only the left axis gets
            // AutoOrigin reset.
            grGraph.Repaint = false;
            grGraph.ChartArea.AxisY.AutoMin = autoScale;
            grGraph.ChartArea.AxisY.AutoMax = autoScale;
            grGraph.ChartArea.AxisY2.AutoMin = autoScale;
            grGraph.ChartArea.AxisY2.AutoMax = autoScale;
            if (autoScale)
            {
                grGraph.ChartArea.AxisY.AutoOrigin = true;
            }
            grGraph.Repaint = true;
            if (OnGraphReset != null) { OnGraphReset.Invoke(this, new EventArgs()); }
        }
        /// <summary>
        /// This function handles when user double click on the X axis
        /// </summary>
        public void AutoScaleX(bool autoScale)
        {
            // Only the X axis changes. The Y axes keep their current scaling.
            grGraph.Repaint = false;
            grGraph.ChartArea.AxisX.AutoMin = autoScale;
            grGraph.ChartArea.AxisX.AutoMax = autoScale;
            if (autoScale)
            {
                grGraph.ChartArea.AxisX.AutoOrigin = true;
            }
            grGraph.Repaint = true;
            if (OnGraphReset != null) { OnGraphReset.Invoke(this, new EventArgs()); }
        }
        #endregion

        #region UI Legend methods
        /// <summary>
        /// Resets the legend to its header row, defines the five columns and then fills one row per
        /// element. ItemList must be set, because the transmitter column reads SingleTransmitter.
        /// Returns false only for a null grid.
        /// </summary>
        private bool LegendInitGrid(C1.Win.C1FlexGrid.C1FlexGrid grid)
        {
            if (grid == null)
            {
                return false;
            }
            grid.Cols.Count = (int)fgLegendColNamesEnum.ColumnCount;
            grid.Cols.Fixed = 0;
            grid.Rows.Fixed = 1;
            // Dropping all data rows keeps a rebuild from appending a second set of rows.
            grid.Rows.Count = grid.Rows.Fixed;
            // Bool columns show as checkboxes. Ticking one raises CellChecked, which
            // HandleLegendCheckBoxChanged handles.
            Column col = grid.Cols[(int)fgLegendColNamesEnum.VisibleY1];
            col.Name = fgLegendColNamesEnum.VisibleY1.ToString();
            col.DataType = typeof(bool);
            col.Caption = Globals.Localizer.GetText(HSecGraph, HKeyfgLegendCol0);
            col.TextAlignFixed = TextAlignEnum.CenterCenter;
            col.TextAlign = TextAlignEnum.CenterCenter;
            col.AllowEditing = true;
            col = null;
            col = grid.Cols[(int)fgLegendColNamesEnum.VisibleY2];
            col.Name = fgLegendColNamesEnum.VisibleY2.ToString();
            col.DataType = typeof(bool);
            col.Caption = Globals.Localizer.GetText(HSecGraph, HKeyfgLegendCol1);
            col.TextAlignFixed = TextAlignEnum.CenterCenter;
            col.TextAlign = TextAlignEnum.CenterCenter;
            col.AllowEditing = true;
            col.Visible = true;
            col = null;
            col = grid.Cols[(int)fgLegendColNamesEnum.TxmName];
            col.Name = fgLegendColNamesEnum.TxmName.ToString();
            col.DataType = typeof(string);
            col.Caption = Globals.Localizer.GetText(HSecGraph, HKeyfgLegendCol2);
            col.TextAlignFixed = TextAlignEnum.LeftCenter;
            col.TextAlign = TextAlignEnum.LeftCenter;
            col.AllowEditing = false;
            // With a single transmitter the name would be the same in every row, so the column is
            // hidden.
            if (ItemList.SingleTransmitter)
            {
                col.Visible = false;
            }
            else
            {
                col.Visible = true;
            }
            col = null;
            col = grid.Cols[(int)fgLegendColNamesEnum.ItemName];
            col.Name = fgLegendColNamesEnum.ItemName.ToString();
            col.DataType = typeof(string);
            col.Caption = Globals.Localizer.GetText(HSecGraph, HKeyfgLegendCol3);
            col.TextAlignFixed = TextAlignEnum.LeftCenter;
            col.TextAlign = TextAlignEnum.LeftCenter;
            col.AllowEditing = true;
            // The ellipsis button raises CellButtonClick, which fgLegend_CellButtonClick answers
            // with a colour dialog for the series pen.
            col.ComboList = "...";
            col = null;
            // The unit column is not editable at first. HandleLegendDoubleClick fills in a unit
            // list and starts the editor itself.
            col = grid.Cols[(int)fgLegendColNamesEnum.Unit];
            col.Name = fgLegendColNamesEnum.Unit.ToString();
            col.DataType = typeof(string);
            col.Caption = Globals.Localizer.GetText(HSecGraph, HKeyfgLegendCol4);
            col.TextAlignFixed = TextAlignEnum.LeftCenter;
            col.TextAlign = TextAlignEnum.LeftCenter;
            col.AllowEditing = false;
            col = null;
            grid.ExtendLastCol = true;
            grid.AllowEditing = true;
            LegendShowGrid(ItemList, fgLegend);
            return true;
        }

        /// <summary>
        /// Adds one row per element in list order, so an element at position p lands in row p + 1
        /// below the header. The first row whose element is visible on this graph is then selected.
        /// For example, with the elements hidden, shown, shown, rows 1 to 3 are added and row 2 is
        /// selected.
        /// </summary>
        private bool LegendShowGrid(WSD9ItemList itemList, C1.Win.C1FlexGrid.C1FlexGrid grid)
        {
            if (itemList == null || grid == null)
            {
                return false;
            }

            int firstVisibleRow = -1;
            // for each Element add an entry
            foreach (WSD9ItemListElement element in itemList)
            {
                Row newRow = grid.Rows.Add();

                // The new row is passed in, so LegendUpdateEntry skips its search by element.
                LegendUpdateEntry(element, grid, newRow);

                if (firstVisibleRow == -1)
                {
                    if (GetYAxisVisible(element))
                    {
                        firstVisibleRow = newRow.Index;
                    }
                }
            }
            // make sure that the grid will fit in its place
            grid.AutoSizeCols();
            if (firstVisibleRow > -1 && grid.Rows.Count >= firstVisibleRow)
            { grid.Row = firstVisibleRow; }
            return true;
        }
        /// <summary>
        /// Writes one element into a legend row: the checkbox pair, the transmitter name, a colour
        /// swatch with the item name, and the unit. The element is stored as the row's UserData.
        /// Without a row, the row whose UserData has the same element Index is used, and nothing is
        /// written if there is none. Exceptions are swallowed.
        /// </summary>
        public bool LegendUpdateEntry(WSD9ItemListElement element, C1.Win.C1FlexGrid.C1FlexGrid grid, C1.Win.C1FlexGrid.Row row = null)
        {
            bool status = false;
            if (element == null || grid == null) { return status; }
            try
            {
                if (row == null)
                {
                    row = GetRowOfElement(element, grid);
                    if (row == null) { return status; }
                }

                // The checkbox pair mirrors the visibility value for this graph: ShowOnY1 gives
                // (true, false), ShowOnY2 gives (false, true), and Hidden or anything else gives
                // (false, false).
                if (GraphType == GraphTypeEnum.Primary)
                {
                    switch (element.VisibilityChart1)
                    {
                        case WSD9ItemListElement.VisibilityEnum.ShowOnY1:
                            grid.SetData(row.Index, (int)fgLegendColNamesEnum.VisibleY1, true);
                            grid.SetData(row.Index, (int)fgLegendColNamesEnum.VisibleY2, false);
                            break;
                        case WSD9ItemListElement.VisibilityEnum.ShowOnY2:
                            grid.SetData(row.Index, (int)fgLegendColNamesEnum.VisibleY1, false);
                            grid.SetData(row.Index, (int)fgLegendColNamesEnum.VisibleY2, true);
                            break;
                        case WSD9ItemListElement.VisibilityEnum.Hidden:
                        default:
                            grid.SetData(row.Index, (int)fgLegendColNamesEnum.VisibleY1, false);
                            grid.SetData(row.Index, (int)fgLegendColNamesEnum.VisibleY2, false);
                            break;
                    }
                }
                else
                {
                    switch (element.VisibilityChart2)
                    {
                        case WSD9ItemListElement.VisibilityEnum.ShowOnY1:
                            grid.SetData(row.Index, (int)fgLegendColNamesEnum.VisibleY1, true);
                            grid.SetData(row.Index, (int)fgLegendColNamesEnum.VisibleY2, false);
                            break;
                        case WSD9ItemListElement.VisibilityEnum.ShowOnY2:
                            grid.SetData(row.Index, (int)fgLegendColNamesEnum.VisibleY1, false);
                            grid.SetData(row.Index, (int)fgLegendColNamesEnum.VisibleY2, true);
                            break;
                        case WSD9ItemListElement.VisibilityEnum.Hidden:
                        default:
                            grid.SetData(row.Index, (int)fgLegendColNamesEnum.VisibleY1, false);
                            grid.SetData(row.Index, (int)fgLegendColNamesEnum.VisibleY2, false);
                            break;
                    }
                }
                // transmitter name
                string data = $"{ element.Transmitter.Title }({ element.Transmitter.Index + 1:D})";
                grid.SetData(row.Index, (int)fgLegendColNamesEnum.TxmName, data);
                // item name
                data = element.Item.TitleForList;
                // The swatch uses the element's pen colour, the same colour
                // fgLegend_CellButtonClick applies to its series.
                grid.SetCellImage(row.Index, (int)fgLegendColNamesEnum.ItemName, MakeBitmap(element.PenColor, 16, 16));
                grid.SetData(row.Index, (int)fgLegendColNamesEnum.ItemName, data);
                // item unit
                data = element.Transmitter.GetUnit(element.Item, element.Item.Variables[0]).Title;     // show actual units (not cumulated)
                // After the unit, the row height is fixed at 20 and the element is stored as
                // UserData. GetRowOfElement and every legend handler read it back from there.
                grid.SetData(row.Index, (int)fgLegendColNamesEnum.Unit, data);
                // set height
                row.Height = 20;
                // update userdata
                row.UserData = element;
            }
            catch
            {
                status = false;
            }
            return status;
        }
        /// <summary>
        /// Linear scan that matches rows by element Index, not by reference. Only UserData whose
        /// exact type is WSD9ItemListElement counts. Returns null when no row matches.
        /// </summary>
        private Row GetRowOfElement(WSD9ItemListElement element, C1.Win.C1FlexGrid.C1FlexGrid grid)
        {
            Row result = null;
            foreach (Row row in grid.Rows)
            {
                if (row.UserData != null)
                {
                    if (row.UserData.GetType() == typeof(WSD9ItemListElement))
                    {
                        if (((row.UserData as WSD9ItemListElement).Index) == element.Index)
                        {
                            result = row;
                            break;
                        }
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Handles a ticked or unticked legend checkbox. It fixes the checkbox pair, updates the
        /// element's visibility for this graph, moves the series to the matching chart group,
        /// refreshes trend lines, scroll bars and axis titles, and asks the parent form to realign
        /// the X axes. Fixed rows and rows without an element are ignored.
        /// </summary>
        private bool HandleLegendCheckBoxChanged(C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            bool status = false;
            // Clicks in the header row carry no element.
            if (e.Row < fgLegend.Rows.Fixed)
            { return status; }

            if (fgLegend.Rows[e.Row].UserData == null || fgLegend.Rows[e.Row].UserData.GetType() != typeof(WSD9ItemListElement))
            {
                return status;
            }

            WSD9ItemListElement element = fgLegend.Rows[e.Row].UserData as
                WSD9ItemListElement;
            if (element == null)
            { return status; }

            // Calls event handler to take care of the case where 
            // the user has checked the left checkbox along the right
            HandleLegendCheckBoxBothChecked(e);

            // get the state of the checkboxes
            CheckEnum checkBox1 = fgLegend.GetCellCheck(e.Row, (int)fgLegendColNamesEnum.VisibleY1);
            // The states are read after HandleLegendCheckBoxBothChecked, so at most one box in the
            // row is ticked here.
            CheckEnum checkBox2 = fgLegend.GetCellCheck(e.Row, (int)fgLegendColNamesEnum.VisibleY2);
            bool sameAxises = false;
            if ((checkBox1 == CheckEnum.Checked) || (checkBox2 == CheckEnum.Checked))
            {
                sameAxises = true;
            }

            // only one checkbox per graph can be selected or none at all
            if (GraphType == GraphTypeEnum.Primary)
            {
                // With both boxes cleared, the element is hidden unless every legend row would
                // then be unticked. In that case IsVisibilityRuleBroken restores the previous
                // visibility and the matching box is ticked again. For example, unticking the only
                // shown series on Y1 puts its tick back and keeps it on Y1.
                if (checkBox1 == CheckEnum.Checked)
                {
                    element.VisibilityChart1 = WSD9ItemListElement.VisibilityEnum.ShowOnY1;
                }
                else if (checkBox2 == CheckEnum.Checked)
                {
                    element.VisibilityChart1 = WSD9ItemListElement.VisibilityEnum.ShowOnY2;
                }
                else
                {
                    if (IsVisibilityRuleBroken(ItemList, element, GraphTypeEnum.Primary))
                    {
                        if (element.VisibilityChart1 == WSD9ItemListElement.VisibilityEnum.ShowOnY1)
                        {
                            fgLegend[e.Row, (int)fgLegendColNamesEnum.VisibleY1] = true;
                        }
                        if (element.VisibilityChart1 == WSD9ItemListElement.VisibilityEnum.ShowOnY2)
                        {
                            fgLegend[e.Row, (int)fgLegendColNamesEnum.VisibleY2] = true;
                        }
                    }
                }
            }
            else
            {
                // Same logic as above, applied to VisibilityChart2 for the secondary graph.
                if (checkBox1 == CheckEnum.Checked)
                {
                    element.VisibilityChart2 = WSD9ItemListElement.VisibilityEnum.ShowOnY1;
                }
                else if (checkBox2 == CheckEnum.Checked)
                {
                    element.VisibilityChart2 = WSD9ItemListElement.VisibilityEnum.ShowOnY2;
                }
                else
                {
                    if (IsVisibilityRuleBroken(ItemList, element, GraphTypeEnum.Secondary))
                    {
                        if (element.VisibilityChart2 == WSD9ItemListElement.VisibilityEnum.ShowOnY1)
                        {
                            fgLegend[e.Row, (int)fgLegendColNamesEnum.VisibleY1] = true;
                        }
                        if (element.VisibilityChart2 == WSD9ItemListElement.VisibilityEnum.ShowOnY2)
                        {
                            fgLegend[e.Row, (int)fgLegendColNamesEnum.VisibleY2] = true;
                        }
                    }
                }
            }
            // handle graph elements visibility UI
            Area area = grGraph.ChartArea;
            ChartDataSeriesCollection seriesCollectionY1 = grGraph.ChartGroups.Group0.ChartData.SeriesList;
            ChartDataSeriesCollection seriesCollectionY2 = grGraph.ChartGroups.Group1.ChartData.SeriesList;
            // Every series exists in both groups. The chosen group shows it and the other excludes
            // it, so the line is drawn against the chosen axis. Trend lines of the excluded group
            // are hidden, and those of the shown group follow the ticked statistics row.
            if (GraphType == GraphTypeEnum.Primary)
            {
                switch (element.VisibilityChart1)
                {
                    case WSD9ItemListElement.VisibilityEnum.ShowOnY1:
                        seriesCollectionY1[element.Index].Display = SeriesDisplayEnum.Show;
                        HandleTrendLineVisibility(element, grGraph.ChartGroups.Group0);
                        seriesCollectionY2[element.Index].Display = SeriesDisplayEnum.Exclude;
                        HideTrendLines(element.Index, grGraph.ChartGroups.Group1);
                        // Going through -1 raises SelectedIndexChanged even when the same series
                        // was already selected. The statistics are then recomputed from the group
                        // the series now lives in.
                        cmbYaxes.SelectedIndex = -1;
                        cmbYaxes.SelectedIndex = element.Index;
                        break;
                    case WSD9ItemListElement.VisibilityEnum.ShowOnY2:
                        seriesCollectionY1[element.Index].Display = SeriesDisplayEnum.Exclude;
                        HideTrendLines(element.Index, grGraph.ChartGroups.Group0);
                        seriesCollectionY2[element.Index].Display = SeriesDisplayEnum.Show;
                        HandleTrendLineVisibility(element, grGraph.ChartGroups.Group1);
                        cmbYaxes.SelectedIndex = -1;
                        cmbYaxes.SelectedIndex = element.Index;
                        break;
                    case WSD9ItemListElement.VisibilityEnum.Hidden:
                    default:
                        seriesCollectionY1[element.Index].Display = SeriesDisplayEnum.Exclude;
                        HideTrendLines(element.Index, grGraph.ChartGroups.Group0);
                        seriesCollectionY2[element.Index].Display = SeriesDisplayEnum.Exclude;
                        HideTrendLines(element.Index, grGraph.ChartGroups.Group1);
                        break;
                }
                // Refits the scroll-bar ranges to the data of the axis the series is now on.
                UpdateScrollBarZoom(element.VisibilityChart1);
            }
            else
            {
                switch (element.VisibilityChart2)
                {
                    case WSD9ItemListElement.VisibilityEnum.ShowOnY1:
                        seriesCollectionY1[element.Index].Display = SeriesDisplayEnum.Show;
                        HandleTrendLineVisibility(element, grGraph.ChartGroups.Group0);
                        seriesCollectionY2[element.Index].Display = SeriesDisplayEnum.Exclude;
                        HideTrendLines(element.Index, grGraph.ChartGroups.Group1);
                        cmbYaxes.SelectedIndex = -1;
                        cmbYaxes.SelectedIndex = element.Index;
                        break;
                    case WSD9ItemListElement.VisibilityEnum.ShowOnY2:
                        seriesCollectionY1[element.Index].Display = SeriesDisplayEnum.Exclude;
                        HideTrendLines(element.Index, grGraph.ChartGroups.Group0);
                        seriesCollectionY2[element.Index].Display = SeriesDisplayEnum.Show;
                        HandleTrendLineVisibility(element, grGraph.ChartGroups.Group1);
                        cmbYaxes.SelectedIndex = -1;
                        cmbYaxes.SelectedIndex = element.Index;
                        break;
                    case WSD9ItemListElement.VisibilityEnum.Hidden:
                    default:
                        seriesCollectionY1[element.Index].Display = SeriesDisplayEnum.Exclude;
                        HideTrendLines(element.Index, grGraph.ChartGroups.Group0);
                        seriesCollectionY2[element.Index].Display = SeriesDisplayEnum.Exclude;
                        HideTrendLines(element.Index, grGraph.ChartGroups.Group1);
                        break;
                }
                UpdateScrollBarZoom(element.VisibilityChart2);
            }
            // Axis titles and axis visibility are rebuilt from all elements, since this change may
            // have emptied or filled an axis.
            CreateAxisTitles(area);
            lsDualGraph parent = GetParentForm();
            if (parent != null)
            {
                // Keeps the X range of this graph and the other graph aligned after a series
                // appeared or disappeared.
                parent.SynchronizeXAxes();
            }

            status = true;
            return status;
        }
        /// <summary>
        /// Tells whether hiding the element would leave nothing visible. It returns true when no
        /// legend row has a ticked box, and then puts the element's previous visibility back.
        /// Otherwise it returns false and leaves the element Hidden for this graph. Null arguments
        /// give false.
        /// </summary>
        private bool IsVisibilityRuleBroken(WSD9ItemList itemList, WSD9ItemListElement element, GraphTypeEnum graphType)
        {
            bool result = false;
            if (itemList == null || element == null)
            { return result; }

            WSD9ItemListElement.VisibilityEnum tempVisibility = WSD9ItemListElement.VisibilityEnum.Hidden;

            if (graphType == GraphTypeEnum.Primary)
            {
                tempVisibility = element.VisibilityChart1;
                element.VisibilityChart1 = WSD9ItemListElement.VisibilityEnum.Hidden;
                if (IsAllElementHidden(fgLegend))
                {
                    element.VisibilityChart1 = tempVisibility;
                    result = true;
                }
                else
                {
                    element.VisibilityChart1 = WSD9ItemListElement.VisibilityEnum.Hidden;
                    result = false;
                }
            }
            else
            {
                tempVisibility = element.VisibilityChart2;
                element.VisibilityChart2 = WSD9ItemListElement.VisibilityEnum.Hidden;
                if (IsAllElementHidden(fgLegend))
                {
                    element.VisibilityChart2 = tempVisibility;
                    result = true;
                }
                else { result = false; }
            }
            return result;
        }

        /// <summary>
        /// Scans the data rows from row 1 and returns false at the first row with either checkbox
        /// ticked. A legend with only its header returns true. The cells are cast to bool, which
        /// relies on LegendUpdateEntry having written bool values into both columns.
        /// </summary>
        private bool IsAllElementHidden(C1FlexGrid legendGrid)
        {
            bool result = true;
            bool checkBox2 = false;
            for (int i = 1; i < legendGrid.Rows.Count; i++)
            {
                // get the state of the checkboxes
                bool checkBox1 = (bool)fgLegend[i, (int)fgLegendColNamesEnum.VisibleY1];
                checkBox2 = (bool)fgLegend[i, (int)fgLegendColNamesEnum.VisibleY2];

                if (checkBox1 || checkBox2)
                {
                    result = false;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// update scrollBar on a given axis
        /// </summary>
        public bool UpdateScrollBarZoom(WSD9ItemListElement.VisibilityEnum visibility)
        {
            // Hidden refreshes each visible Y scroll bar from its own group, and the Y2 outcome
            // replaces the Y1 one in the result. ShowOnY1 or ShowOnY2 selects one bar and group,
            // which are refreshed only if both that bar and the X bar are shown.
            bool result = false;
            Area area = Chart.ChartArea;
            if (area == null)
            {
                return result;
            }
            AxisScrollBar scrollBarX = area.AxisX.ScrollBar;
            AxisScrollBar scrollBarY = null;
            ChartData chartDataY = null;
            switch (visibility)
            {
                case WSD9ItemListElement.VisibilityEnum.Hidden:
                    if (area.AxisY.ScrollBar.Visible)
                    {
                        scrollBarY = area.AxisY.ScrollBar;
                        chartDataY = Chart.ChartGroups.Group0.ChartData;
                        result = SetScrollBarMinMax(scrollBarX, scrollBarY, chartDataY);
                    }
                    else { result = false; }

                    if (area.AxisY2.ScrollBar.Visible)
                    {
                        scrollBarY = area.AxisY2.ScrollBar;
                        chartDataY = Chart.ChartGroups.Group1.ChartData;
                        result = SetScrollBarMinMax(scrollBarX, scrollBarY, chartDataY);
                    }
                    else { result = false; }
                    return result;
                case WSD9ItemListElement.VisibilityEnum.ShowOnY1:
                    {
                        scrollBarY = area.AxisY.ScrollBar;
                        chartDataY = Chart.ChartGroups.Group0.ChartData;
                    }
                    break;
                case WSD9ItemListElement.VisibilityEnum.ShowOnY2:
                    scrollBarY = area.AxisY2.ScrollBar;
                    chartDataY = Chart.ChartGroups.Group1.ChartData;
                    break;
                default:
                    break;
            }

            if (scrollBarX.Visible && scrollBarY.Visible)
            {
                result = SetScrollBarMinMax(scrollBarX, scrollBarY, chartDataY);
            }
            return result;
        }
        /// <summary>
        /// Copies the data extents of one chart group into the scroll-bar ranges: X extents into
        /// the X bar and Y extents into the Y bar. Extents that are NaN, as with no points, are
        /// skipped. Returns true if any bound was set. For example, MinX NaN and MaxX 10 sets only
        /// the X maximum and returns true.
        /// </summary>
        private bool SetScrollBarMinMax(AxisScrollBar scrollBarX, AxisScrollBar scrollBarY,
                ChartData chartDataY)
        {
            bool result = false;
            if (scrollBarX == null || scrollBarY == null || chartDataY == null)
            { return result; }
            if (!double.IsNaN(chartDataY.MinX))
            {
                scrollBarX.Min = chartDataY.MinX;
                result = true;
            }
            if (!double.IsNaN(chartDataY.MaxX))
            {
                scrollBarX.Max = chartDataY.MaxX;
                result = true;
            }
            if (!double.IsNaN(chartDataY.MinY))
            {
                scrollBarY.Min = chartDataY.MinY;
                result = true;
            }
            if (!double.IsNaN(chartDataY.MaxY))
            {
                scrollBarY.Max = chartDataY.MaxY;
                result = true;
            }
            return result;
        }
        /// <summary>
        /// Public entry that rebuilds the titles for the chart's own area.
        /// </summary>
        public void CreateAxisTitles()
        {
            Area area = grGraph.ChartArea;
            CreateAxisTitles(area);
        }
        /// <summary>
        /// Rebuilds both Y-axis titles from scratch. Each visible element adds "Title [unit]" to
        /// its axis, joined by ", " in list order, for example "Temp [C], Humidity [%]". An axis
        /// and its major grid are shown only if at least one element uses it. The X axis is always
        /// shown. ItemList must be set.
        /// </summary>
        private void CreateAxisTitles(Area area)
        {
            area.AxisY.Text = string.Empty;
            area.AxisY2.Text = string.Empty;

            bool yVisible = false;
            bool y2Visible = false;
            foreach (WSD9ItemListElement element in ItemList)
            {
                // which part has to go into left
                if (GraphType == GraphTypeEnum.Primary)
                {
                    if (element.VisibilityChart1 != WSD9ItemListElement.VisibilityEnum.Hidden)
                    {
                        // Uses the item's Title here, while the legend and combo use TitleForList.
                        string itemName = $"{element.Item.Title} [{ element.Transmitter.GetUnit(element.Item, element.Item.Variables[0]).Title }]";
                        if (element.VisibilityChart1 == WSD9ItemListElement.VisibilityEnum.ShowOnY1)
                        {
                            yVisible = true;
                            if (!string.IsNullOrEmpty(area.AxisY.Text))
                            {
                                area.AxisY.Text += ", ";
                            }
                            area.AxisY.Text += itemName;
                        }
                        else if (element.VisibilityChart1 == WSD9ItemListElement.VisibilityEnum.ShowOnY2)
                        {
                            y2Visible = true;
                            if (!string.IsNullOrEmpty(area.AxisY2.Text))
                            {
                                area.AxisY2.Text += ", ";
                            }
                            area.AxisY2.Text += itemName;
                        }
                    }
                }
                else
                {
                    if (element.VisibilityChart2 != WSD9ItemListElement.VisibilityEnum.Hidden)
                    {
                        string itemName = $"{element.Item.Title} [{ element.Transmitter.GetUnit(element.Item, element.Item.Variables[0]).Title }]";
                        if (element.VisibilityChart2 == WSD9ItemListElement.VisibilityEnum.ShowOnY1)
                        {
                            yVisible = true;
                            if (!string.IsNullOrEmpty(area.AxisY.Text))
                            {
                                area.AxisY.Text += ", ";
                            }
                            area.AxisY.Text += itemName;
                        }
                        else if (element.VisibilityChart2 == WSD9ItemListElement.VisibilityEnum.ShowOnY2)
                        {
                            y2Visible = true;
                            if (!string.IsNullOrEmpty(area.AxisY2.Text))
                            {
                                area.AxisY2.Text += ", ";
                            }
                            area.AxisY2.Text += itemName;
                        }
                    }
                }
            }
            area.AxisX.Visible = true;
            area.AxisX.GridMajor.Visible = true;
            area.AxisY.Visible = yVisible;
            area.AxisY.GridMajor.Visible = yVisible;
            area.AxisY2.Visible = y2Visible;
            // The right axis takes the left axis colour, so both Y axes match the colour chosen in
            // the colours grid.
            area.AxisY2.ForeColor = area.AxisY.ForeColor;
            area.AxisY2.GridMajor.Visible = y2Visible;
        }
        private bool HandleTrendLineVisibility(WSD9ItemListElement element, ChartGroup chartGroup)
        {
            bool status = false;
            TrendLineTypeEnum trendLineType = TrendLineTypeEnum.Polynom;
            // At most one statistics row is ticked. It decides whether the slope line or the other
            // line is shown for this series, and which statistic the other line draws.
            bool statisticsLineSelected = IsTrendLineSelected(out trendLineType);
            TrendLine line = null;
            // Slope uses the Polynom line. Average, minimum and maximum retype the other line
            // before showing it. With no box ticked, both lines of the series in this group are
            // hidden.
            if (statisticsLineSelected)
            {
                if (trendLineType == TrendLineTypeEnum.Polynom)
                {
                    line = GetTrendLine(element.Index, true, chartGroup);
                }
                else
                {
                    line = GetTrendLine(element.Index, false, chartGroup);
                }
                line.TrendLineType = trendLineType;
                line.Visible = true;
                return status;
            }
            HideTrendLines(element.Index, chartGroup);
            return status;
        }
        /// <summary>
        /// Keeps at most one box ticked per row, and the column just clicked wins. Ticking Y1 while
        /// Y2 is ticked clears Y2, and the other way round.
        /// </summary>
        private void HandleLegendCheckBoxBothChecked(RowColEventArgs e)
        {
            CheckEnum checkBox1 = fgLegend.GetCellCheck(e.Row, (int)fgLegendColNamesEnum.VisibleY1);
            CheckEnum checkBox2 = fgLegend.GetCellCheck(e.Row, (int)fgLegendColNamesEnum.VisibleY2);

            if (e.Col == (int)fgLegendColNamesEnum.VisibleY1)
            {
                // only one checkbox allow per row
                if (checkBox1 == CheckEnum.Checked && checkBox2 == CheckEnum.Checked)
                {
                    fgLegend[e.Row, (int)fgLegendColNamesEnum.VisibleY2] = false;
                }
            }
            else
            {
                if (e.Col == (int)fgLegendColNamesEnum.VisibleY2)
                {
                    if (checkBox2 == CheckEnum.Checked && checkBox1 == CheckEnum.Checked)
                    {
                        fgLegend[e.Row, (int)fgLegendColNamesEnum.VisibleY1] = false;
                    }
                }
            }

        }
        /// <summary>
        /// Opens a unit drop-down when the unit cell of a data row is double-clicked. The list is
        /// filled only for items with exactly one variable whose dimension has an ID above 0 and at
        /// least one unit. Otherwise the combo list stays empty and no editor is started.
        /// </summary>
        private void HandleLegendDoubleClick(MouseEventArgs e)
        {
            HitTestInfo hti = fgLegend.HitTest(e.Location);
            if (hti.Column != (int)fgLegendColNamesEnum.Unit || hti.Row < 1)
            { return; }
            Row row = fgLegend.Rows[hti.Row];
            bool successfull = false;
            // Cleared first, so a row that does not qualify cannot show the list left over from an
            // earlier row.
            fgLegend.Cols[hti.Column].ComboList = string.Empty;
            if (row != null && row.UserData != null)
            {
                WSD9Item item = null;
                string units = string.Empty;
                if (row.UserData.GetType() == typeof(WSD9ItemListElement))
                {
                    item = (row.UserData as WSD9ItemListElement).Item;
                    if (item != null && item.Variables.Count == 1)
                    {
                        WSD9Dimension dimension = item.Parent.Parent.Dimensions.GetDimension(item.Variables[0].Dimension);
                        units = CreateUnitList(dimension);
                        if (dimension.DimensionID > 0 && units != string.Empty)
                        {
                            fgLegend.Cols[hti.Column].ComboList = units;
                            successfull = true;
                        }
                    }
                }
            }

            if (successfull)
            {
                fgLegend.StartEditing();
            }
        }
        /// <summary>
        /// Joins the unit titles into a "|"-separated combo list. The unit with UnitID 0 is added
        /// without a separator and every other unit is prefixed with "|". For example, units with
        /// IDs 0, 1, 2 titled "m", "cm", "mm" give "m|cm|mm". A unit's place in this string is the
        /// number HandleLegendEditFinish later stores as the unit.
        /// </summary>
        private string CreateUnitList(WSD9Dimension dimension)
        {
            string result = string.Empty;
            foreach (WSD9Unit itType in dimension.Units)
            {
                if (itType.UnitID == 0)
                {
                    result += itType.Title;
                }
                else
                {
                    result += $"|{ itType.Title }";
                }
            }
            return result;
        }

        /// <summary>
        /// Runs after a legend cell edit, but only acts on the unit column. The new unit title is
        /// turned into its position in the combo list, OnYUnitChanged is raised with that position,
        /// and the item's first variable takes the new unit unless a subscriber cancels.
        /// </summary>
        private void HandleLegendEditFinish(C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            // Column 0, the Y1 checkbox, and the header row are ignored. Checkbox changes are
            // handled through CellChecked instead.
            if (e.Col < (int)fgLegendColNamesEnum.VisibleY2) { return; }
            if (e.Row < 1) { return; }
            Row row = fgLegend.Rows[e.Row];
            if (row != null && row.UserData != null)
            {
                WSD9Item item = null;
                string units = string.Empty;
                int unitIndex = -1;
                string data = fgLegend.GetData(e.Row, e.Col).ToString();
                if (row.UserData.GetType() == typeof(WSD9ItemListElement))
                {
                    WSD9ItemListElement element = (row.UserData as WSD9ItemListElement);
                    item = element.Item;
                    if (item != null && item.Variables.Count == 1)
                    {
                        if (e.Col == (int)fgLegendColNamesEnum.Unit)
                        {
                            // The unit number is the title's position in the list. In "m|cm|mm",
                            // choosing "cm" gives 1. A title not in the list gives -1 and changes
                            // nothing.
                            unitIndex = FindInList(fgLegend.Cols[(int)fgLegendColNamesEnum.Unit].ComboList, data);
                            if (unitIndex > -1)
                            {
                                // The previous unit is kept so that a cancelled change can be
                                // written back.
                                int oldUnitId = item.Variables[0].Unit;

                                // fire event before change value 
                                lsGraphYUnitEventArgs unitArgs = new lsGraphYUnitEventArgs(element, unitIndex);
                                if (OnYUnitChanged != null) { OnYUnitChanged.Invoke(this, unitArgs); }
                                // A subscriber that sets Cancel vetoes the change: the old unit
                                // is written back and the variable is not marked changed.
                                if (!unitArgs.Cancel)
                                {
                                    item.Variables[0].Unit = unitIndex;
                                    item.Variables[0].Changed = true;
                                }
                                else
                                {
                                    item.Variables[0].Unit = oldUnitId;
                                    item.Variables[0].Changed = false;
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region UI Statistics methods
        /// <summary>
        /// Returns the position of findThis in a "|"-separated list, or -1 if it is absent.
        /// </summary>
        private int FindInList(string list, string findThis)
        {
            return FindInList(list, findThis, false);
        }
        /// <summary>
        /// Splits on '|' and stops at the first exact, case-sensitive match. For "m|cm|mm" and "mm"
        /// the result is 2. With returnItemID, the matching text is passed to
        /// WSD9Utility.lsCGetNumberInt and that result is returned instead of the position.
        /// </summary>
        private int FindInList(string list, string findThis, bool returnItemID)
        {
            string[] subStrings = list.Split('|');
            int foundIndex = -1;
            for (int index = 0; index < subStrings.Length; index++)
            {
                if (subStrings[index] == findThis)
                {
                    if (returnItemID)
                    {
                        foundIndex = WSD9Utility.lsCGetNumberInt(subStrings[index]);
                    }
                    else
                    {
                        foundIndex = index;
                    }
                    break;
                }
            }
            return foundIndex;
        }
        /// <summary>
        /// Rebuilds the series combo and the statistics grid. The combo gets one entry per element
        /// in list order, so its index is the element's position, and the first element visible on
        /// this graph is remembered. The grid gets three columns and eight rows. Returns false when
        /// either control is not bound yet.
        /// </summary>
        public bool StatisticsInit()
        {
            if (cmbYaxes == null || fgStatistics == null)
            {
                return false;
            }
            // y axes combobox
            cmbYaxes.Items.Clear();
            int firstYwidth = -1;
            if (ItemList != null)
            {
                // for each Element add an entry
                foreach (WSD9ItemListElement element in ItemList)
                {
                    cmbYaxes.Items.Add(GetItemFullName(element));
                    if (firstYwidth == -1)
                    {
                        if (GetYAxisVisible(element))
                        {
                            firstYwidth = element.Index;
                        }
                    }
                }
            }
            // Clears the old values before the grid is rebuilt to its fixed layout.
            fgStatistics.Clear();
            fgStatistics.Cols.Count = (int)fgStatisticsColNamesEnum.ColumnCount;
            fgStatistics.Cols.Fixed = 0;
            fgStatistics.Rows.Fixed = 1;
            fgStatistics.Rows.Count = fgStatistics.Rows.Fixed;
            fgStatistics.AllowEditing = true;

            int cols = (int)fgStatisticsColNamesEnum.SlopeVisible;
            fgStatistics.Cols[cols].TextAlignFixed = TextAlignEnum.CenterCenter;
            fgStatistics.Cols[cols].TextAlign = TextAlignEnum.CenterCenter;
            fgStatistics.Cols[cols].AllowEditing = true;
            fgStatistics.Cols[cols].Caption = Globals.Localizer.GetText(HSecGraph, HkeyFgStatisticsCol0);
            fgStatistics.Cols[cols].AllowEditing = true;
            fgStatistics.Cols[cols].ImageAlign = ImageAlignEnum.CenterCenter;
            // second column
            cols = (int)fgStatisticsColNamesEnum.Name;
            fgStatistics.Cols[cols].Caption = Globals.Localizer.GetText(HSecGraph, HkeyFgStatisticsCol1);
            fgStatistics.Cols[cols].AllowEditing = false;
            // third column
            cols = (int)fgStatisticsColNamesEnum.Value;
            fgStatistics.Cols[cols].Caption = Globals.Localizer.GetText(HSecGraph, HkeyFgStatisticsCol2);
            fgStatistics.Cols[cols].AllowEditing = false;

            // Eight rows: the header and the seven statistics in fgStatisticsRowNamesEnum order.
            fgStatistics.Rows.Count = 8;
            cols = (int)fgStatisticsColNamesEnum.Name;
            int rows = (int)fgStatisticsRowNamesEnum.Average;
            fgStatistics.SetData(rows, cols, Globals.Localizer.GetText(HSecGraph, HkeyFgStatisticsCel10));
            fgStatistics.Rows[(int)fgStatisticsRowNamesEnum.Average].AllowEditing = true;
            // cols - 1 is the checkbox column. Rows with an Unchecked box and AllowEditing true
            // can choose a trend line. Rows set to None and not editable have no checkbox, and
            // IsTrendLineSelected and fgStatistics_CellChecked skip them.
            fgStatistics.SetCellCheck(rows, cols -1, CheckEnum.Unchecked);

            rows = (int)fgStatisticsRowNamesEnum.Range;
            fgStatistics.SetData(rows, cols, Globals.Localizer.GetText(HSecGraph, HkeyFgStatisticsCel20));
            fgStatistics.Rows[rows].AllowEditing = false;
            fgStatistics.SetCellCheck(rows, cols - 1, CheckEnum.None);

            rows = (int)fgStatisticsRowNamesEnum.Minimum;
            fgStatistics.SetData(rows, cols, Globals.Localizer.GetText(HSecGraph, HkeyFgStatisticsCel30));
            fgStatistics.Rows[rows].AllowEditing = true;
            fgStatistics.SetCellCheck(rows, cols - 1, CheckEnum.Unchecked);

            rows = (int)fgStatisticsRowNamesEnum.Maximum;
            fgStatistics.SetData(rows, cols, Globals.Localizer.GetText(HSecGraph, HkeyFgStatisticsCel40));
            fgStatistics.Rows[rows].AllowEditing = true;
            fgStatistics.SetCellCheck(rows, cols - 1, CheckEnum.Unchecked);

            rows = (int)fgStatisticsRowNamesEnum.StdDev;
            fgStatistics.SetData(rows, cols, Globals.Localizer.GetText(HSecGraph, HkeyFgStatisticsCel50));
            fgStatistics.Rows[rows].AllowEditing = false;
            fgStatistics.SetCellCheck(rows, cols - 1, CheckEnum.None);

            rows = (int)fgStatisticsRowNamesEnum.Slope;
            fgStatistics.SetData(rows, cols, Globals.Localizer.GetText(HSecGraph, HkeyFgStatisticsCel60));
            fgStatistics.Rows[rows].AllowEditing = true;
            fgStatistics.SetCellCheck(rows, cols - 1, CheckEnum.Unchecked);

            rows = (int)fgStatisticsRowNamesEnum.Offset;
            fgStatistics.SetData(rows, cols, Globals.Localizer.GetText(HSecGraph, HkeyFgStatisticsCel70));
            fgStatistics.Rows[rows].AllowEditing = false;
            fgStatistics.SetCellCheck(rows, cols - 1, CheckEnum.None);

            // When no element is visible on this graph, nothing is selected and the value column
            // stays empty.
            if (cmbYaxes.Items.Count > 0 && firstYwidth > -1)
            {
                // Setting the selection once the grid is built raises SelectedIndexChanged, which
                // fills the statistics for that series.
                cmbYaxes.SelectedIndex = firstYwidth;
            }
            return true;
        }
        /// <summary>
        /// This function is used to update statistics
        /// </summary>
        public bool StatisticsUpdate()
        {
            bool status = false;
            if (ItemList == null || ItemList.Count == 0 || grGraph.ChartGroups[0].ChartData.SeriesList.Count == 0)
            {
                return status;
            }
            int index = cmbYaxes.SelectedIndex;
            if (index < 0 || index >= grGraph.ChartGroups[0].ChartData.SeriesList.Count)
            { index = 0; }
            int axisIndex = 0;
            WSD9ItemListElement selectedElement = ItemList[index];
            if (GraphType == GraphTypeEnum.Primary)
            { if (selectedElement.VisibilityChart1 == WSD9ItemListElement.VisibilityEnum.ShowOnY2) { axisIndex = 1; } }
            else
            { if (selectedElement.VisibilityChart2 == WSD9ItemListElement.VisibilityEnum.ShowOnY2) { axisIndex = 1; } }
            status = GetStatistics(grGraph.ChartGroups[axisIndex].ChartData.SeriesList[index], index);

            return status;
        }
        /// <summary>
        /// Refreshes the shared axis-scale editor for X and for this graph's Y axis, Y1 on the
        /// primary graph and Y2 on the secondary one. Needs DockingTab to have been set, since that
        /// binds the editor.
        /// </summary>
        public void UpdateAutoScaleEditor()
        {
            AutoScaleEditor.Update(lsAxisScale.GraphOptionsAxesEnum.AxisX);
            if (GraphType == GraphTypeEnum.Primary)
                AutoScaleEditor.Update(lsAxisScale.GraphOptionsAxesEnum.AxisY1);
            else
                AutoScaleEditor.Update(lsAxisScale.GraphOptionsAxesEnum.AxisY2);
        }
        /// <summary>
        /// Recomputes statistics over only the points inside the zoomed or panned window in e. When
        /// the selected element is hidden on this graph the grid keeps its previous values, but the
        /// editor is refreshed either way. A series on the right axis is filtered against the
        /// transform's Y2 range.
        /// </summary>
        public bool StatisticsUpdate(C1.Win.C1Chart.TransformEventArgs e)
        {
            bool status = false;
            if (cmbYaxes == null)
            {
                return false;
            }
            int index = cmbYaxes.SelectedIndex;
            if (index < 0) { index = 0; }
            WSD9ItemListElement element = ItemList[index];
            if (element != null)
            {
                if (GetYAxisVisible(element))
                {
                    bool y1axis = true;
                    int axisIndex = 0;
                    if (GraphType == GraphTypeEnum.Primary)
                    {
                        if (element.VisibilityChart1 == WSD9ItemListElement.VisibilityEnum.ShowOnY2) { axisIndex = 1; y1axis = false; }
                    }
                    else
                    {
                        if (element.VisibilityChart2 == WSD9ItemListElement.VisibilityEnum.ShowOnY2) { axisIndex = 1; y1axis = false; }
                    }
                    status = GetStatistics(grGraph.ChartGroups[axisIndex].ChartData.SeriesList[index], index, e, y1axis);
                }
                UpdateAutoScaleEditor();
            }
            return status;
        }
        /// <summary>
        /// This function gets statistics for the entire data series
        /// </summary>
        public bool GetStatistics(ChartDataSeries dataSerie, int seriesIndex)
        {
            // Fills the value column for one series. Statistics are written only when the point
            // data holds at least three points; otherwise the previous values stay, and the method
            // still returns true. Mean and standard deviation come from PointData.Statistics,
            // while range, minimum and maximum come from the series' MinY and MaxY. Slope and
            // offset are cleared and then filled from the linear trend line, if its regression has
            // been computed.
            bool result = false;
            if (fgStatistics == null || dataSerie == null)
            {
                return result;
            }
            fgStatistics.SuspendLayout();
            bool isValid = false;
            try
            {
                StatisticalData dataSerieXValuesStatistics = dataSerie.PointData.Statistics;

                if (dataSerieXValuesStatistics.N >= 3)
                {
                    isValid = true;
                }
                string format = $"F{StatDecimals}";
                // Slope and offset use general format with one more digit, so tiny slopes stay
                // readable. With 4 decimals, 0.000123456 shows as 0.00012346.
                string slopeFormat = $"G{StatDecimals + 1}";
                if (isValid)
                {
                    // mean value
                    int col = (int)fgStatisticsColNamesEnum.Value;
                    fgStatistics.SetData((int)fgStatisticsRowNamesEnum.Average, col, dataSerieXValuesStatistics.Mean.ToString(format));
                    // range
                    double data = (double)dataSerie.MaxY - (double)dataSerie.MinY;
                    fgStatistics.SetData((int)fgStatisticsRowNamesEnum.Range, col, data.ToString(format));
                    // Min value
                    fgStatistics.SetData((int)fgStatisticsRowNamesEnum.Minimum, col, dataSerie.MinY.ToString(format));
                    // Max value
                    fgStatistics.SetData((int)fgStatisticsRowNamesEnum.Maximum, col, dataSerie.MaxY.ToString(format));
                    // standard deviation
                    fgStatistics.SetData((int)fgStatisticsRowNamesEnum.StdDev, col, dataSerieXValuesStatistics.StdDev.ToString(format));
                    // clear slope/offset cells
                    fgStatistics.SetData((int)fgStatisticsRowNamesEnum.Slope, col, string.Empty);
                    fgStatistics.SetData((int)fgStatisticsRowNamesEnum.Offset, col, string.Empty);
                    // slope
                    if (seriesIndex > -1 && ItemList != null && seriesIndex < ItemList.Count)
                    {
                        TrendLine trendLine = GetTrendLine(ItemList[seriesIndex], true, grGraph);
                        if (trendLine != null)
                        {
                            if (trendLine.RegressionStatistics != null)
                            {
                                fgStatistics.SetData((int)fgStatisticsRowNamesEnum.Slope, col, trendLine.RegressionStatistics.Coeffs[1].ToString(slopeFormat));
                                fgStatistics.SetData((int)fgStatisticsRowNamesEnum.Offset, col, trendLine.RegressionStatistics.Coeffs[0].ToString(slopeFormat));
                            }
                        }
                    }
                }
                result = true;
            }
            catch
            {
                result = false;
            }
            // Layout is resumed after the try block, so the grid is relaid out even when the
            // statistics failed.
            fgStatistics.AutoSizeCols();
            fgStatistics.ExtendLastCol = true;
            fgStatistics.ResumeLayout();
            return result;
        }
        /// <summary>
        /// Windowed variant. It saves all points, temporarily replaces the series data with only
        /// the points inside the X range and the chosen Y range, computes the same statistics as
        /// the whole-series overload, and then writes the saved points back. For example, points
        /// (0,1), (5,2), (10,3) with X window 0 to 6 keep two points, fewer than three, so no
        /// values are written.
        /// </summary>
        public bool GetStatistics(ChartDataSeries dataSerie, int seriesIndex, TransformEventArgs e, bool Y1axis)
        {
            bool result = false;
            if (fgStatistics == null || dataSerie == null)
            {
                return result;
            }
            fgStatistics.SuspendLayout();
            bool isValid = false;
            // The copy is taken before the try block and restored after the catch, so the chart
            // data is always put back, even when computing the statistics throws.
            PointF[] copyData = (PointF[])dataSerie.PointData.CopyDataOut();
            try
            {
                // select those points that reside on the visible range
                List<PointF> validPoints = new List<PointF>();
                for (int i = 0; i < dataSerie.Length; i++)
                {
                    PointF pt = (PointF)dataSerie.PointData[i];
                    bool valid = false;
                    if (Y1axis)
                    {
                        // Series on the left axis are filtered with the transform's Y range,
                        // series on the right with its Y2 range.
                        valid = IsInRange(pt.X, e.MinX, e.MaxX, pt.Y, e.MinY, e.MaxY);
                    }
                    else
                    {
                        valid = IsInRange(pt.X, e.MinX, e.MaxX, pt.Y, e.MinY2, e.MaxY2);
                    }
                    if (valid)
                    {
                        validPoints.Add(pt);
                    }
                }
                dataSerie.PointData.CopyDataIn(validPoints.ToArray());

                StatisticalData dataSerieXValuesStatistics = dataSerie.PointData.Statistics;

                if (dataSerieXValuesStatistics.N >= 3)
                {
                    isValid = true;
                }
                string format = $"F{StatDecimals}";
                string slopeFormat = $"G{StatDecimals + 1}";
                if (isValid)
                {
                    // mean value
                    int col = (int)fgStatisticsColNamesEnum.Value;
                    fgStatistics.SetData((int)fgStatisticsRowNamesEnum.Average, col, dataSerieXValuesStatistics.Mean.ToString(format));
                    // range
                    double data = (double)dataSerie.MaxY - (double)dataSerie.MinY;
                    fgStatistics.SetData((int)fgStatisticsRowNamesEnum.Range, col, data.ToString(format));
                    // Min value
                    fgStatistics.SetData((int)fgStatisticsRowNamesEnum.Minimum, col, dataSerie.MinY.ToString(format));
                    // Max value
                    fgStatistics.SetData((int)fgStatisticsRowNamesEnum.Maximum, col, dataSerie.MaxY.ToString(format));
                    // standard deviation
                    fgStatistics.SetData((int)fgStatisticsRowNamesEnum.StdDev, col, dataSerieXValuesStatistics.StdDev.ToString(format));
                    // clear slope/offset cells
                    fgStatistics.SetData((int)fgStatisticsRowNamesEnum.Slope, col, string.Empty);
                    fgStatistics.SetData((int)fgStatisticsRowNamesEnum.Offset, col, string.Empty);
                    // slope
                    if (seriesIndex > -1 && seriesIndex < ItemList.Count)
                    {
                        TrendLine trendLine = GetTrendLine(ItemList[seriesIndex], true, grGraph);
                        if (trendLine != null)
                        {
                            if (trendLine.RegressionStatistics != null)
                            {
                                fgStatistics.SetData((int)fgStatisticsRowNamesEnum.Slope, col, trendLine.RegressionStatistics.Coeffs[1].ToString(slopeFormat));
                                fgStatistics.SetData((int)fgStatisticsRowNamesEnum.Offset, col, trendLine.RegressionStatistics.Coeffs[0].ToString(slopeFormat));
                            }
                        }
                    }
                }
                result = true;
            }
            catch
            {
                result = false;
            }
            dataSerie.PointData.CopyDataIn(copyData);
            fgStatistics.AutoSizeCols();
            fgStatistics.ExtendLastCol = true;
            fgStatistics.ResumeLayout();
            return result;
        }
        /// <summary>
        /// Bounds are inclusive, so 5 lies in [5, 10] and 10.1 does not.
        /// </summary>
        public bool IsInRange(double value, double min, double max)
        {
            if ((value < min) || (value > max))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// A point counts only when both coordinates fall inside their inclusive ranges.
        /// </summary>
        public bool IsInRange(double x, double Xmin, double Xmax, double y, double Ymin, double Ymax)
        {
            if (IsInRange(x, Xmin, Xmax) && IsInRange(y, Ymin, Ymax))
                return true;
            return false;
        }
        /// <summary>
        /// Looks for a ticked editable data row in the statistics grid and maps it to a trend type:
        /// Average to AveY, Minimum to MinY, Maximum to MaxY and Slope to Polynom, each returning
        /// true. With nothing ticked it returns false with Polynom. Only the first ticked row is
        /// used.
        /// </summary>
        private bool IsTrendLineSelected(out TrendLineTypeEnum trendLineType)
        {
            bool result = false;
            trendLineType = TrendLineTypeEnum.Polynom;
            foreach (Row row in fgStatistics.Rows)
            {
                // With the rows StatisticsInit builds, only Average, Minimum, Maximum and Slope
                // pass this filter. The other cases below only cover other layouts.
                if (row.Index >= fgStatistics.Rows.Fixed && row.AllowEditing)
                {
                    if (fgStatistics.GetCellCheck(row.Index, (int)fgStatisticsColNamesEnum.SlopeVisible) == CheckEnum.Checked)
                    {
                        switch ((fgStatisticsRowNamesEnum)row.Index)
                        {
                            case fgStatisticsRowNamesEnum.Header:
                                result = false;
                                trendLineType = TrendLineTypeEnum.Polynom;
                                break;
                            case fgStatisticsRowNamesEnum.Average:
                                result = true;
                                trendLineType = TrendLineTypeEnum.AveY;
                                break;
                            case fgStatisticsRowNamesEnum.Range:
                                result = false;
                                trendLineType = TrendLineTypeEnum.Polynom;
                                break;
                            case fgStatisticsRowNamesEnum.Minimum:
                                result = true;
                                trendLineType = TrendLineTypeEnum.MinY;
                                break;
                            case fgStatisticsRowNamesEnum.Maximum:
                                result = true;
                                trendLineType = TrendLineTypeEnum.MaxY;
                                break;
                            case fgStatisticsRowNamesEnum.StdDev:
                                result = false;
                                trendLineType = TrendLineTypeEnum.Polynom;
                                break;
                            case fgStatisticsRowNamesEnum.Slope:
                                result = true;
                                trendLineType = TrendLineTypeEnum.Polynom;
                                break;
                            case fgStatisticsRowNamesEnum.Offset:
                            default:
                                result = false;
                                trendLineType = TrendLineTypeEnum.Polynom;
                                break;
                        }
                        break;
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Searches one group's trend lines for a series. A slope request returns its Polynom line,
        /// any other request the first line of another type. Returns null when the group is null or
        /// no line matches.
        /// </summary>
        private TrendLine GetTrendLine(int seriesIndex, bool slopeTrendLine, ChartGroup chartGroup)
        {
            TrendLine result = null;
            if (chartGroup == null) { return null; }
            foreach (TrendLine trendLine in chartGroup.ChartData.TrendsList)
            {
                if (trendLine.SeriesIndex == seriesIndex)
                {
                    if (slopeTrendLine)
                    {
                        if (trendLine.TrendLineType == TrendLineTypeEnum.Polynom)
                        {
                            result = trendLine;
                            break;
                        }
                    }
                    else
                    {
                        if (trendLine.TrendLineType != TrendLineTypeEnum.Polynom)
                        {
                            result = trendLine;
                            break;
                        }
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Same search, but the trend list is chosen from the element's visibility by
        /// GetTrendLineList, and lines are matched by element.Index.
        /// </summary>
        private TrendLine GetTrendLine(WSD9ItemListElement element, bool slopeTrendLine, C1Chart chart)
        {
            TrendLine result = null;
            if (element == null || chart == null) { return null; }
            foreach (TrendLine trendLine in GetTrendLineList(element, chart))
            {
                if (trendLine.SeriesIndex == element.Index)
                {
                    if (slopeTrendLine)
                    {
                        if (trendLine.TrendLineType == TrendLineTypeEnum.Polynom)
                        {
                            result = trendLine;
                            break;
                        }
                    }
                    else
                    {
                        if (trendLine.TrendLineType != TrendLineTypeEnum.Polynom)
                        {
                            result = trendLine;
                            break;
                        }
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// For example, on the primary graph an element with VisibilityChart1 Hidden and
        /// VisibilityChart2 ShowOnY2 resolves to group 1.
        /// </summary>
        private TrendLinesCollection GetTrendLineList(WSD9ItemListElement element, C1Chart chart)
        {
            TrendLinesCollection result = null;
            // The primary graph goes by VisibilityChart1, the secondary graph and a series hidden
            // on the primary one by VisibilityChart2. Group 0 is used when the element is hidden
            // on both graphs.
            if (GraphType == GraphTypeEnum.Primary && element.VisibilityChart1 == WSD9ItemListElement.VisibilityEnum.ShowOnY1)
            {
                result = chart.ChartGroups.Group0.ChartData.TrendsList;
                return result;
            }
            if (GraphType == GraphTypeEnum.Primary && element.VisibilityChart1 == WSD9ItemListElement.VisibilityEnum.ShowOnY2)
            {
                result = chart.ChartGroups.Group1.ChartData.TrendsList;
                return result;
            }
            if (element.VisibilityChart2 == WSD9ItemListElement.VisibilityEnum.ShowOnY1)
            {
                result = chart.ChartGroups.Group0.ChartData.TrendsList;
                return result;
            }
            if (element.VisibilityChart2 == WSD9ItemListElement.VisibilityEnum.ShowOnY2)
            {
                result = chart.ChartGroups.Group1.ChartData.TrendsList;
                return result;
            }
            if (result == null)
            {
                result = chart.ChartGroups.Group0.ChartData.TrendsList;
            }
            return result;
        }
        /// <summary>
        /// Hides both trend lines of one series within one group. Returns false only for a null
        /// group.
        /// </summary>
        private bool HideTrendLines(int seriesIndex, ChartGroup chartGroup)
        {
            if (chartGroup == null) { return false; }
            foreach (TrendLine trendLine in chartGroup.ChartData.TrendsList)
            {
                if (trendLine.SeriesIndex == seriesIndex)
                {
                    trendLine.Visible = false;
                }
            }
            return true;
        }
        /// <summary>
        /// Hides every trend line in both groups, so a new selection starts from a clean chart.
        /// </summary>
        private bool HideTrendLines()
        {
            bool status = false;

            foreach (TrendLine trendLine in grGraph.ChartGroups.Group0.ChartData.TrendsList)
            {
                trendLine.Visible = false;
            }
            foreach (TrendLine trendLine in grGraph.ChartGroups.Group1.ChartData.TrendsList)
            {
                trendLine.Visible = false;
            }
            return status;
        }

        #endregion
        #region UI Colors methods
        /// <summary>
        /// Resets the colours grid to its header and one text column with an ellipsis button, then
        /// adds the three colour rows. The button raises CellButtonClick, handled by
        /// fgColors_CellButtonClick for the primary graph. Returns false for a null grid.
        /// </summary>
        public bool ChartColorsInitGrid(C1.Win.C1FlexGrid.C1FlexGrid grid)
        {
            if (grid == null)
            {
                return false;
            }
            grid.Cols.Count = 5;
            grid.Cols.Fixed = 0;
            grid.Rows.Fixed = 1;
            grid.Rows.Count = grid.Rows.Fixed;
            int col = 0;
            grid.Cols.Count = 1;
            grid.Cols.Fixed = 0;
            grid.Cols[col].DataType = typeof(string);
            grid.Cols[col].Caption = Globals.Localizer.GetText(HSecGraph, HKeyfgColorsCol0);
            grid.Cols[col].TextAlignFixed = TextAlignEnum.LeftCenter;
            grid.Cols[col].TextAlign = TextAlignEnum.LeftCenter;
            grid.Cols[col].AllowEditing = true;
            grid.Cols[col].ComboList = "...";
            grid.ExtendLastCol = true;
            grid.AllowEditing = true;
            ChartColorsShowGrid(grGraph, fgColors);
            return true;
        }
        /// <summary>
        /// Appends three rows in a fixed order: background in row 1, axis in row 2 and grid in row
        /// 3. fgColors_CellButtonClick relies on these row numbers. Each row stores its current
        /// Color as UserData and shows "name - label". Known colours give their name, for example
        /// "Red"; others give the hex ARGB value, for example "ff102030".
        /// </summary>
        public bool ChartColorsShowGrid(C1.Win.C1Chart.C1Chart chart, C1.Win.C1FlexGrid.C1FlexGrid grid)
        {
            if (chart == null || grid == null)
            {
                return false;
            }
            Row newRow = grid.Rows.Add();
            // Chart background color
            Color color = chart.ChartArea.Style.BackColor;
            grid.SetCellImage(newRow.Index, 0, MakeBitmap(color, 16, 16));
            grid.SetData(newRow.Index, 0, $"{ color.Name } - { Globals.Localizer.GetText(HSecGraph, HKeyfgColorsRow1) }");
            newRow.UserData = color;
            newRow.Height = 20;
            newRow = null;
            // axis color
            newRow = grid.Rows.Add();
            // The axis row shows the X axis colour. The click handler keeps all three axes set to
            // the same colour.
            color = chart.ChartArea.AxisX.ForeColor;
            grid.SetCellImage(newRow.Index, 0, MakeBitmap(color, 16, 16));
            grid.SetData(newRow.Index, 0, $"{ color.Name } - { Globals.Localizer.GetText(HSecGraph, HKeyfgColorsRow2) }");
            newRow.UserData = color;
            newRow.Height = 20;
            newRow = null;
            // Grid color
            newRow = grid.Rows.Add();
            color = chart.ChartArea.AxisX.GridMajor.Color;
            grid.SetCellImage(newRow.Index, 0, MakeBitmap(color, 16, 16));
            grid.SetData(newRow.Index, 0, $"{ color.Name } - { Globals.Localizer.GetText(HSecGraph, HKeyfgColorsRow3) }");
            newRow.UserData = color;
            newRow.Height = 20;
            grid.ExtendLastCol = true;
            return true;
        }
        /// <summary>
        /// Rebuilds the colours grid from the chart's current colours and tries to put the
        /// selection back on the previously selected row.
        /// </summary>
        public bool ChartColorsRedrawGrid()
        {
            if (fgColors == null)
            {
                return false;
            }
            int row = fgColors.Row;
            ChartColorsInitGrid(fgColors);
            if (row > fgColors.Rows.Fixed && row <= fgColors.Rows.Count)
            { fgColors.Row = row; }
            return true;
        }
        #endregion

        #region Form management
        /// <summary>
        /// Refreshes the whole panel after a chart change: statistics over the full series, the
        /// axis-scale editor, then the title and note. The boxes end up equal to ItemList's title
        /// and note unless the only difference is surrounding spaces. For example, "Run 1 " is kept
        /// when the list title is "Run 1". Requires DockingTab and ItemList.
        /// </summary>
        public void UpdateControlPanel()
        {
            StatisticsUpdate();
            UpdateAutoScaleEditor();
            if (string.IsNullOrEmpty(txtGraphTitle.Text))
            {
                txtGraphTitle.Text = ItemList.Title;
            }
            else
            {
                if (!txtGraphTitle.Text.Trim().Equals(ItemList.Title))
                    txtGraphTitle.Text = ItemList.Title;
            }
            if (string.IsNullOrEmpty(txtGraphNote.Text))
            {
                txtGraphNote.Text = ItemList.Note;
            }
            else
            {
                if (!txtGraphNote.Text.Trim().Equals(ItemList.Note))
                    txtGraphNote.Text = ItemList.Note;
            }
        }
        /// <summary>
        /// Same refresh, but the statistics cover only the window recorded by the last transform.
        /// </summary>
        private void UpdateControlPanel(TransformEventArgs e)
        {
            StatisticsUpdate(e);
            UpdateAutoScaleEditor();
            if (string.IsNullOrEmpty(txtGraphTitle.Text))
            {
                txtGraphTitle.Text = ItemList.Title;
            }
            else
            {
                if (!txtGraphTitle.Text.Trim().Equals(ItemList.Title))
                    txtGraphTitle.Text = ItemList.Title;
            }
            if (string.IsNullOrEmpty(txtGraphNote.Text))
            {
                txtGraphNote.Text = ItemList.Note;
            }
            else
            {
                if (!txtGraphNote.Text.Trim().Equals(ItemList.Note))
                    txtGraphNote.Text = ItemList.Note;
            }
        }

        /// <summary>
        /// Disposes the designer-created components along with the control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the chart, restores its settings from the PropBag resource string, and wires the
        /// chart's mouse, transform, tooltip and change events to the handlers below.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(lsGraph));
            this.grGraph = new C1.Win.C1Chart.C1Chart();
            ((System.ComponentModel.ISupportInitialize)(this.grGraph)).BeginInit();
            this.SuspendLayout();
            // 
            // grGraph
            // 
            this.grGraph.BackColor = System.Drawing.Color.Transparent;
            this.grGraph.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grGraph.Interaction.Enabled = true;
            this.grGraph.Location = new System.Drawing.Point(0, 0);
            this.grGraph.Name = "grGraph";
            this.grGraph.PropBag = resources.GetString("grGraph.PropBag");
            this.grGraph.Size = new System.Drawing.Size(619, 400);
            this.grGraph.TabIndex = 25;
            this.grGraph.Transform += new C1.Win.C1Chart.TransformEventHandler(this.grGraph_Transform);
            this.grGraph.ShowTooltip += new C1.Win.C1Chart.ShowTooltipEventHandler(this.grGraph_ShowTooltip);
            this.grGraph.ChartChanged += new System.EventHandler(this.grGraph_ChartChanged);
            this.grGraph.DoubleClick += new System.EventHandler(this.grGraph_DoubleClick);
            this.grGraph.MouseDown += new System.Windows.Forms.MouseEventHandler(this.grGraph_MouseDown);
            this.grGraph.MouseUp += new System.Windows.Forms.MouseEventHandler(this.grGraph_MouseUp);
            // 
            // lsGraph
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.grGraph);
            this.Name = "lsGraph";
            this.Size = new System.Drawing.Size(619, 400);
            this.Load += new System.EventHandler(this.lsGraph_Load);
            ((System.ComponentModel.ISupportInitialize)(this.grGraph)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion


        #region Event handlers
        /// <summary>
        /// Applies the setting to every series in both groups and turns the chart's tooltip on or
        /// off to match.
        /// </summary>
        private void HandleShowDataToolTips(bool showDataToolTip)
        {
            GenerateDataToolTip(grGraph.ChartGroups.Group0.ChartData.SeriesList, showDataToolTip);
            GenerateDataToolTip(grGraph.ChartGroups.Group1.ChartData.SeriesList, showDataToolTip);
            grGraph.ToolTip.Enabled = showDataToolTip;
        }

        /// <summary>
        /// Setting the tooltip text to empty stops that series from showing a data tooltip.
        /// </summary>
        private void GenerateDataToolTip(ChartDataSeriesCollection dataSeriesCollection, bool showDataToolTip)
        {
            foreach (ChartDataSeries serie in dataSeriesCollection)
            {
                if (showDataToolTip)
                {
                    serie.TooltipText = DataSeriesToolTipFormat;
                }
                else
                {
                    serie.TooltipText = string.Empty;
                }
            }
        }

        /// <summary>
        /// Opens a colour dialog seeded with the row's current colour. On OK, row 1 sets the plot
        /// background, row 2 the fore colour of all three axes, and row 3 the major and minor grid
        /// lines of all three axes. The swatch, text and stored colour are then updated. Cancelling
        /// changes nothing and raises no event.
        /// </summary>
        private void fgColors_CellButtonClick(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            if (e.Row >= fgColors.Rows.Fixed && e.Col == 0)
            {
                if (fgColors.Rows[e.Row].UserData != null)
                {
                    if (fgColors.Rows[e.Row].UserData.GetType() == typeof(Color))
                    {
                        ColorDialog dlgColors = new ColorDialog();
                        dlgColors.Color = (Color)fgColors.Rows[e.Row].UserData;
                        dlgColors.AnyColor = true;
                        dlgColors.AllowFullOpen = true;
                        dlgColors.FullOpen = true;
                        bool okPressed = false;
                        if (dlgColors.ShowDialog(this) == DialogResult.OK)
                        {
                            Color color = dlgColors.Color;
                            switch (e.Row)
                            {
                                case 1:
                                    grGraph.ChartArea.Style.BackColor = color;
                                    fgColors.SetCellImage(e.Row, 0, MakeBitmap(color, 16, 16));
                                    fgColors.SetData(e.Row, 0, $"{ color.Name } - { Globals.Localizer.GetText(HSecGraph, HKeyfgColorsRow1) }");
                                    fgColors.Rows[e.Row].UserData = color;
                                    okPressed = true;
                                    break;
                                case 2:
                                    grGraph.ChartArea.AxisX.ForeColor = color;
                                    grGraph.ChartArea.AxisY.ForeColor = color;
                                    grGraph.ChartArea.AxisY2.ForeColor = color;
                                    fgColors.SetCellImage(e.Row, 0, MakeBitmap(color, 16, 16));
                                    fgColors.SetData(e.Row, 0, $"{ color.Name } - { Globals.Localizer.GetText(HSecGraph, HKeyfgColorsRow2) }");
                                    fgColors.Rows[e.Row].UserData = color;
                                    okPressed = true;
                                    break;
                                case 3:
                                    grGraph.ChartArea.AxisX.GridMajor.Color = color;
                                    grGraph.ChartArea.AxisX.GridMinor.Color = color;
                                    grGraph.ChartArea.AxisY.GridMajor.Color = color;
                                    grGraph.ChartArea.AxisY.GridMinor.Color = color;
                                    grGraph.ChartArea.AxisY2.GridMajor.Color = color;
                                    grGraph.ChartArea.AxisY2.GridMinor.Color = color;
                                    fgColors.SetCellImage(e.Row, 0, MakeBitmap(color, 16, 16));
                                    fgColors.SetData(e.Row, 0, $"{ color.Name } - { Globals.Localizer.GetText(HSecGraph, HKeyfgColorsRow3) }");
                                    fgColors.Rows[e.Row].UserData = color;
                                    okPressed = true;
                                    break;
                                default:
                                    break;
                            }
                        }
                        // The dialog is disposed whether or not OK was pressed.
                        dlgColors.Dispose();
                        if (okPressed)
                        {
                            // Marks the list as changed and reports the current chart colours to
                            // subscribers in a single event.
                            ItemList.Changed = true;
                            if (OnChartColorsChanged != null)
                            {
                                OnChartColorsChanged(this, new
                                    lsGraphChartColorsEventArgs(grGraph.ChartArea.Style.BackColor,
                                    grGraph.ChartArea.AxisX.ForeColor,
                                    grGraph.ChartArea.AxisY.ForeColor,
                                    grGraph.ChartArea.AxisX.GridMajor.Color));
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// The ellipsis in the item-name column opens a colour dialog seeded with the element's pen
        /// colour. On OK the colour goes to the element, the swatch and the series in both groups,
        /// so it holds on whichever axis shows the series, and OnAxisColorChanged is raised with
        /// the element.
        /// </summary>
        private void fgLegend_CellButtonClick(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            if (e.Row >= fgLegend.Rows.Fixed && e.Col == (int)fgLegendColNamesEnum.ItemName)
            {
                if (fgLegend.Rows[e.Row].UserData != null)
                {
                    if (fgLegend.Rows[e.Row].UserData.GetType() == typeof(WSD9ItemListElement))
                    {
                        ColorDialog dlgColors = new ColorDialog();
                        WSD9ItemListElement element = (fgLegend.Rows[e.Row].UserData as WSD9ItemListElement);
                        dlgColors.Color = element.PenColor;
                        dlgColors.AnyColor = true;
                        dlgColors.AllowFullOpen = true;
                        dlgColors.FullOpen = true;
                        if (dlgColors.ShowDialog(this) == DialogResult.OK)
                        {
                            element.PenColor = dlgColors.Color;
                            fgLegend.SetCellImage(e.Row, e.Col, MakeBitmap(element.PenColor, 16, 16));
                            grGraph.ChartGroups[0].ChartData.SeriesList[element.Index].LineStyle.Color = element.PenColor;
                            grGraph.ChartGroups[1].ChartData.SeriesList[element.Index].LineStyle.Color = element.PenColor;
                            grGraph.Repaint = true;
                            if (OnAxisColorChanged != null)
                            {
                                OnAxisColorChanged.Invoke(this, new lsGraphAxisColorEventArgs(element));
                            }
                        }
                        dlgColors.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Forwards to HandleLegendCheckBoxChanged.
        /// </summary>
        private void fgLegend_CellChecked(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            HandleLegendCheckBoxChanged(e);
        }

        /// <summary>
        /// Forwards to HandleLegendDoubleClick, which can open the unit list.
        /// </summary>
        private void FgLegend_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            HandleLegendDoubleClick(e);
        }

        /// <summary>
        /// Forwards to HandleLegendEditFinish, which applies a chosen unit.
        /// </summary>
        private void FgLegend_AfterEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            HandleLegendEditFinish(e);
        }

        /// <summary>
        /// Shows whole-series statistics for the newly selected series, read from the group that
        /// draws it. The -1 selection used briefly by HandleLegendCheckBoxChanged is ignored, and
        /// so is any index beyond the series count.
        /// </summary>
        private void cmbYaxes_SelectedIndexChanged(object sender, EventArgs e)
        {
            int index = cmbYaxes.SelectedIndex;
            if (index > -1 && index < grGraph.ChartGroups[0].ChartData.SeriesList.Count)
            {
                int axisIndex = 0;
                WSD9ItemListElement selectedElement = ItemList[index];
                if (GraphType == GraphTypeEnum.Primary)
                {
                    if (selectedElement.VisibilityChart1 == WSD9ItemListElement.VisibilityEnum.ShowOnY2)
                    {
                        axisIndex = 1;
                    }
                }
                else
                {
                    if (selectedElement.VisibilityChart2 == WSD9ItemListElement.VisibilityEnum.ShowOnY2)
                    {
                        axisIndex = 1;
                    }
                }
                GetStatistics(grGraph.ChartGroups[axisIndex].ChartData.SeriesList[index], index);
            }
        }

        /// <summary>
        /// Double-clicking the plot ends any drag state and turns automatic scaling on for all
        /// axes. AutoScale also raises OnGraphReset.
        /// </summary>
        private void grGraph_DoubleClick(object sender, EventArgs e)
        {
            Transforming = false;
            AutoScale(true);
        }

        /// <summary>
        /// Records that the user zoomed or panned and keeps the new axis ranges for windowed
        /// statistics.
        /// </summary>
        private void grGraph_Transform(object sender, TransformEventArgs e)
        {
            Transformed = true;
            TransformScale = e;
        }

        private void grGraph_ShowTooltip(object sender, ShowTooltipEventArgs e)
        {
        }

        /// <summary>
        /// Refreshes the panel after a chart change, except while the graph is being built, while
        /// Repaint is off during a batched rescale, or while a drag is in progress. If a transform
        /// occurred, the statistics cover only the visible window.
        /// </summary>
        private void grGraph_ChartChanged(object sender, EventArgs e)
        {
            if (FormLoad) { return; }
            if (grGraph.Repaint && !Transforming)
            {
                if (Transformed)
                {
                    UpdateControlPanel(TransformScale);
                }
                else
                {
                    UpdateControlPanel();
                }
            }
        }

        /// <summary>
        /// A left press starts a possible drag. Transformed is reset so that only a transform
        /// during this press counts.
        /// </summary>
        private void grGraph_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                Transforming = true;
                Transformed = false;
            }
        }

        /// <summary>
        /// A left release ends the drag. If the chart was zoomed or panned during it,
        /// OnGraphSyncRequest is raised so the parent can align the other graph. A plain click
        /// without a transform raises nothing.
        /// </summary>
        private void grGraph_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                Transforming = false;
                if (Transformed)
                {
                    if (OnGraphSyncRequest != null) { OnGraphSyncRequest.Invoke(this, new EventArgs()); }
                }
            }
        }

        /// <summary>
        /// Makes the statistics checkboxes act like radio buttons. It unticks every other editable
        /// data row, hides all trend lines, and, if the clicked box is now ticked, shows the
        /// matching line for each element visible on this graph. Unticking leaves every trend line
        /// hidden.
        /// </summary>
        private void fgStatistics_CellChecked(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            bool isChecked = fgStatistics.GetCellCheck(e.Row, e.Col) == CheckEnum.Checked;
            // unselect other cells
            foreach (Row row in fgStatistics.Rows)
            {
                if ((row.Index >= fgStatistics.Rows.Fixed) && row.AllowEditing && (row.Index != e.Row))
                {
                    // Column 0 is the SlopeVisible checkbox column.
                    fgStatistics.SetCellCheck(row.Index, 0, CheckEnum.Unchecked);
                }
            }
            HideTrendLines();

            foreach (WSD9ItemListElement element in ItemList)
            {
                if (GetYAxisVisible(element))
                {
                    if (isChecked)
                    {
                        switch ((fgStatisticsRowNamesEnum)e.Row)
                        {
                            // The continue statements skip to the next element, because continue
                            // inside a switch applies to the enclosing foreach.
                            case fgStatisticsRowNamesEnum.Header:
                            case fgStatisticsRowNamesEnum.Offset:
                                continue;
                            case fgStatisticsRowNamesEnum.Average:
                                // The non-slope line is retyped to the chosen statistic before it
                                // is shown.
                                TrendLine line = GetTrendLine(element, false, grGraph);
                                line.TrendLineType = TrendLineTypeEnum.AveY;
                                line.Visible = true;
                                break;
                            case fgStatisticsRowNamesEnum.Minimum:
                                TrendLine line2 = GetTrendLine(element, false, grGraph);
                                line2.TrendLineType = TrendLineTypeEnum.MinY;
                                line2.Visible = true;
                                break;
                            case fgStatisticsRowNamesEnum.Maximum:
                                TrendLine line3 = GetTrendLine(element, false, grGraph);
                                line3.TrendLineType = TrendLineTypeEnum.MaxY;
                                line3.Visible = true;
                                break;
                            case fgStatisticsRowNamesEnum.Slope:
                                // The slope row uses the Polynom line, the linear fit whose
                                // coefficients also fill the Slope and Offset cells.
                                TrendLine line4 = GetTrendLine(element, true, grGraph);
                                line4.TrendLineType = TrendLineTypeEnum.Polynom;
                                line4.Visible = true;
                                break;
                            default:
                                continue;
                        }
                    }
                }
            }
        }
        #endregion

        #region Event arguments
        /// <summary>
        /// Carries the element whose pen colour was changed from the legend.
        /// </summary>
        public class lsGraphAxisColorEventArgs : EventArgs
        {
            public lsGraphAxisColorEventArgs(WSD9ItemListElement itemListElement)
            {
                ItemListElement = itemListElement;
            }
            public WSD9ItemListElement ItemListElement { get; set; }
        }

        /// <summary>
        /// Carries the chart colours after a change made through the colours grid.
        /// </summary>
        public class lsGraphChartColorsEventArgs : EventArgs
        {
            public lsGraphChartColorsEventArgs(Color chartBackground, Color axisX, Color axisY, Color grid)
            {
                ChartBackground = chartBackground;
                AxisX = axisX;
                AxisY = axisY;
                Grid = grid;
            }
            public Color ChartBackground { get; set; }
            public Color AxisX { get; set; }
            public Color AxisY { get; set; }
            public Color Grid { get; set; }
        }

        /// <summary>
        /// Raised before a unit change is applied. Subscribers can veto it through Cancel.
        /// </summary>
        public class lsGraphYUnitEventArgs : EventArgs
        {
            public lsGraphYUnitEventArgs(WSD9ItemListElement itemListElement, int unitId)
            {
                ItemListElement = itemListElement;
                // UnitId is the chosen unit's position in the legend's unit list, the same number
                // stored into the variable if the change goes through.
                UnitId = unitId;
                Cancel = false;
            }
            public WSD9ItemListElement ItemListElement { get; set; }
            public int UnitId { get; set; }
            /// <summary>
            /// Starts false. HandleLegendEditFinish reads it after invoking the event and restores
            /// the old unit when a subscriber has set it.
            /// </summary>
            public bool Cancel { get; set; }
        }
        #endregion
    }
}
