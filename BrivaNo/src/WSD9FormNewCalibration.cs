/*
 * Implements a modal dialog where the user plans a new calibration run; on OK it appends the
 * resulting measurement points to the shared WSD9Measurements collection. When the form is shown,
 * it fills in default repeat counts and offers three batch types. It then asks for a calibration
 * type through a separate dialog and, if that dialog is confirmed, seeds the grid with six point
 * groups at 100, 75, 50, 30, 20 and 10. Before confirming, the user can copy, delete or drag grid
 * rows and edit the logged item list. On OK, points are created in a fixed order (start zero, flow
 * factor, one group per valid grid row, end zero), and each group gets a two-digit number that
 * counts up across those sections. The Measurements, Transmitter, Localizer and Settings instances
 * given to the constructor are used by every step, and transmitter items 58 and 93 supply
 * decimals, units and unit conversion.
 */
#region Imports

using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using System.Globalization;
using System.Drawing;

using TelsaVan;
using C1.Win.C1FlexGrid;
using C1.Win.C1Sizer;
using C1.Win.C1InputPanel;

#endregion // Imports

#region Namespace BrivaNo

namespace BrivaNo
{
    public partial class WSD9FormNewCalibration : TelsaVan.ChildRibbonForm
    {
        #region Constant

        /// <summary>
        /// Column layout of fgCalPoints; each value doubles as a column index, and Count (6) sets
        /// how many columns InitializeCalPointGrid creates. Fixed is the header column at index 0,
        /// which AppendNewRow skips and the Enter key handler excludes.
        /// </summary>
        private enum ColIdEnum
        {
            Fixed = 0,
            FlowRate,
            BatchMax,
            Points,
            CalType,          // from ver.9.14.0 
            GroupName,        // from ver.9.14.0 

            Count
        };

        private const string HSecApplication = "Application";
        private const string HKeybutMsgBoxButtonNames = "butMsgBoxButtonNames";

        #endregion

        #region Members

        /// <summary>
        /// Localization section for this form's own captions; the one-argument GetText overload
        /// always reads from it.
        /// </summary>
        private const string HSecForm = "WSD9FormNewCalibration";

        private const string HKeyformTitle = "formTitle";

        /// <summary>
        /// Section that supplies the measurement type names shown in the combo box, the CalType
        /// cells and the cell editor's combo list; CreateCalibrationPoints parses cell text back by
        /// comparing against the same strings, so all of them must come from this one section.
        /// </summary>
        private const string HSecEditMeasurement = "WSD9FormEditMeasurement";

        private const string HKeympNameZeroCal = "mpNameZeroCal";
        private const string HKeympNameBatchCal = "mpNameBatchCal";
        private const string HKeympNameBatchUntilFlow = "mpNameBatchUntilFlow";
		private const string HKeympNameMasterTurbineCalibration = "mpNameMasterTurbineCalibration";


        /// <summary>
        /// The texts behind these keys follow a "NN. " group number; the flow factor and
        /// calibration point texts are also used as format strings, so a {0} placeholder in them
        /// receives a formatted flow rate.
        /// </summary>
        private const string HKeygrpNameStartZeroCal = "grpNameStartZeroCal";
        private const string HKeygrpNameFFCal = "grpNameFFCal";
        private const string HKeygrpNameCalPoint = "grpNameCalPoint";
        private const string HKeygrpNameEndZeroCal = "grpNameEndZeroCal";

        private const string HKeybutOK = "butOK";
        private const string HKeybutCancel = "butCancel";

        private const string HKeyighStartZCal = "ighStartZCal";
        private const string HKeylblStartZCal = "lblStartZCal";
        private const string HKeylblStartZCalPoints = "lblStartZCalPoints";

        private const string HKeyighFFCal = "ighFFCal";
        private const string HKeylblFFCal = "lblFFCal";
        private const string HKeylblFFCalPoints = "lblFFCalPoints";
        private const string HKeylblFlowRate = "lblFlowRate";
        private const string HKeylblFlowRateUnit = "lblFlowRateUnit";
        private const string HKeylblBatchSize = "lblBatchSize";
        private const string HKeylblFFBatchType = "lblFFBatchType";

        private const string HKeyighCalPoints = "ighCalPoints";
        private const string HKeybutAddTTip = "butAddTTip";
        private const string HKeybutDeleteTTip = "butDeleteTTip";
        private const string HKeycolNameIndex = "colNameIndex";
        private const string HKeycolNameFlowRate = "colNameFlowRate";
        private const string HKeycolNameBatchSetPoint = "colNameBatchSetPoint";
        private const string HKeycolNamePoints = "colNamePoints";
        private const string HKeycolNameCalType = "colNameCalType";                   // from ver.9.14.0 
        private const string HKeycolNameGroupName = "colNameGroupName";               // from ver.9.14.0 

        private const string HKeyighEndZCal = "ighEndZCal";
        private const string HKeylblEndZCal = "lblEndZCal";
        private const string HKeylblEndZCalPoints = "lblEndZCalPoints";

        private const string HKeyighLoggedItems = "ighLoggedItems";
        private const string HKeybutEditLoggedItems = "butEditLoggedItems";

        /// <summary>
        /// Upper bound applied by GetDecimalsFormat, so an item that reports more decimals still
        /// yields at most eight zeros after the point.
        /// </summary>
        private const int DefDecimalsMaxCount = 8;           // Added from ver.9.14.0

        private const double DefBatchTimeAt100Percent = 120d;

        // Transmitter item IDs
        private const int ItemIdFlowFactorMeasuredFlowRate = 58;
        /// <summary>
        /// Item 58 supplies decimals and the unit caption for flow rate values; item 93 supplies
        /// the batch size unit name and the Offset and Slope used to convert batch set points
        /// between display and base units.
        /// </summary>
        private const int ItemIdBatchSetPoint = 93;

        #endregion // Members

        #region Constructor

        /// <summary>
        /// Designer controls are built first; the four services must be assigned before ChangeTheme
        /// runs, because it reads Settings directly and the Localizer through SetLanguage.
        /// </summary>
        public WSD9FormNewCalibration(
            WSD9Measurements measurements, IWSD9Transmitter transmitter, WSD9Localizer localizer, WSD9Settings settings)
        {
            InitializeComponent();

            Measurements = measurements;
            Transmitter = transmitter;
            Localizer = localizer;
            Settings = settings;

            ChangeTheme();
        }

        #endregion // Constructor

        #region Event Handler Methods

        /// <summary>
        /// StartPosition is Manual in the designer, so the position restored here is the one the
        /// form appears at.
        /// </summary>
        private void WSD9FormNewCalibration_Load(object sender, EventArgs e)
        {
            // Load window location from settings.
            Settings.LoadWindowPosition(this);
        }

        /// <summary>
        /// Stores the position on close, so the next instance opened through the Load handler
        /// reappears at the same place.
        /// </summary>
        private void WSD9FormNewCalibration_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Save window location to settings
            Settings.SaveWindowPosition(this);
        }

        /// <summary>
        /// Grid seeding and the calibration type dialog run on Shown rather than in the
        /// constructor, so the type dialog opens with this form already on screen as its owner.
        /// </summary>
        private void WSD9FormNewCalibration_Shown(object sender, EventArgs e)
        {
            ShowNewCalibration();
        }

        #endregion // Event Handler close

        #region Methods

        /// <summary>
        /// Copies localized captions from the HSecForm section onto the title, group headers,
        /// labels, tool tips and buttons; it is called from ChangeTheme during construction.
        /// </summary>
        private void SetLanguage()
        {
            this.Text = GetText(HKeyformTitle);

            butOK.Text = GetText(HKeybutOK);
            butCancel.Text = GetText(HKeybutCancel);

            this.Text = GetText(HKeyformTitle);

            ighStartZCal.Text = GetText(HKeyighStartZCal);
            lblStartZCal.Text = GetText(HKeylblStartZCal);
            lblStartZCalPoints.Text = GetText(HKeylblStartZCalPoints);

            ighFFCal.Text = GetText(HKeyighFFCal);
            lblFFCal.Text = GetText(HKeylblFFCal);
            lblFFCalPoints.Text = GetText(HKeylblFFCalPoints);
            lblFlowRate.Text = GetText(HKeylblFlowRate);
            lblFlowRateUnit.Text = GetText(HKeylblFlowRateUnit);
            lblFFBatchType.Text = GetText(HKeylblFFBatchType);
            lblBatchSize.Text = GetText(HKeylblBatchSize);


            ighCalPoints.Text = GetText(HKeyighCalPoints);
            butAdd.ToolTipText = GetText(HKeybutAddTTip);
            butDelete.ToolTipText = GetText(HKeybutDeleteTTip);

            ighEndZCal.Text = GetText(HKeyighEndZCal);
            lblEndZCal.Text = GetText(HKeylblEndZCal);
            lblEndZCalPoints.Text = GetText(HKeylblEndZCalPoints);

            ighLoggedItems.Text = GetText(HKeyighLoggedItems);
            butEditLoggedItems.Text = GetText(HKeybutEditLoggedItems);

            butOK.Text = GetText(HKeybutOK);
            butCancel.Text = GetText(HKeybutCancel);

        }

        /// <summary>
        /// The one-argument overload fixes the section to this form's; the two-argument overload
        /// below reads shared texts, such as the measurement type names from HSecEditMeasurement.
        /// </summary>
        private string GetText(string key)
        {
            return Localizer.GetText(HSecForm, key);
        }

        private string GetText(string section, string key)
        {
            return Localizer.GetText(section, key);
        }

        /// <summary>
        /// Sets the theme, culture and text.
        /// </summary>
        private void ChangeTheme()
        {
            Settings.SetWindowTheme(this);

            // Setting CurrentCulture on the UI thread affects how later ToString calls on doubles
            // write decimal separators in group names, and how the CurrentCultureIgnoreCase
            // comparisons in CreateCalibrationPoints match type names.
            Thread.CurrentThread.CurrentCulture = new CultureInfo(Settings.UICultureName);
            SetLanguage();
        }

        /// <summary>
        /// Initializes this class.
        /// </summary>
        private void ShowNewCalibration()
        {
            // The three repeat counts default to 3; the flow factor percentage defaults to 100 and
            // its batch size to 50.
            inbStartZCalPoints.Value = DefStartZCalRepeatCount;
            inbFFCalPoints.Value = DefFFZCalRepeatCount;
            inbFFFlowRatePercentage.Value = DefFFCalFlowPercentage;

            inbFFBatchSize.Value = DefFFCalBatchSize;

            // The label shows item 93's unit, which is the unit ToBaseUnit later converts the
            // typed batch size from.
            WSD9Item item = Transmitter.Items.GetItem(ItemIdBatchSetPoint);
            lblBatchSizeUnit.Text = item.GetUnitName();


            // Each option carries its MeasurementTypeEnum in Tag, and CreateFlowFactorPoints reads
            // that Tag back; a new option needs both a Tag and a matching switch case there.
            cmbFFBatchType.Items.Clear();
            InputOption optionBatch = new InputOption(GetText(HSecEditMeasurement, HKeympNameBatchCal));
            optionBatch.Tag = MeasurementTypeEnum.Batch;
            cmbFFBatchType.Items.Add(optionBatch);
            InputOption optionBatchUntilFlow = new InputOption(GetText(HSecEditMeasurement, HKeympNameBatchUntilFlow));
            optionBatchUntilFlow.Tag = MeasurementTypeEnum.BatchUntilFlow;
            cmbFFBatchType.Items.Add(optionBatchUntilFlow);
			InputOption optionMasterTurbine = new InputOption(GetText(HSecEditMeasurement, HKeympNameMasterTurbineCalibration));
			optionMasterTurbine.Tag = MeasurementTypeEnum.MasterTurbine;
			cmbFFBatchType.Items.Add(optionMasterTurbine);
            // BatchUntilFlow is preselected and stays selected if the type dialog is cancelled.
            cmbFFBatchType.SelectedItem = optionBatchUntilFlow;

            // Resets the grid to its header row only, before any groups are added.
            InitializeCalPointGrid(fgCalPoints);

			// Select batch type 
			int groupIndex = 1;
			WSD9FormCalibrationType dlgCalType = new WSD9FormCalibrationType(Localizer, Settings);
			// Groups are seeded only on OK. On Cancel the grid keeps just its header row, and
			// butAdd cannot create rows, because AppendNewRow copies an existing data row.
			if (dlgCalType.ShowDialog(this) == DialogResult.OK)
			{ 
				// The chosen type also selects the matching flow factor option; a type outside
				// these three keeps the BatchUntilFlow preselection.
				if (dlgCalType.CalibrationType == MeasurementTypeEnum.Batch)
				{
                    cmbFFBatchType.SelectedItem = optionBatch;
				}
				else if (dlgCalType.CalibrationType == MeasurementTypeEnum.BatchUntilFlow)
				{
                    cmbFFBatchType.SelectedItem = optionBatchUntilFlow;
				}
				else if (dlgCalType.CalibrationType == MeasurementTypeEnum.MasterTurbine)
				{
					cmbFFBatchType.SelectedItem = optionMasterTurbine;
				}

				// Six groups of 3 points each are seeded, numbered 1 to 6 inside the grid. The
				// flow value is a fraction converted by ToUnit for item 58, and the batch set
				// point is converted by ToUnit for item 93; for example, the first group uses 1.0
				// and 100.
				double  flowPercentage = 1.0;
                double batchSetPoint = 100.0;
                AddNewCalPointGroup(fgCalPoints, groupIndex++, 3, flowPercentage, batchSetPoint, dlgCalType.CalibrationType);

                flowPercentage = 0.75;
                batchSetPoint = 75;
                AddNewCalPointGroup(fgCalPoints, groupIndex++, 3, flowPercentage, batchSetPoint, dlgCalType.CalibrationType);

                flowPercentage = 0.5;
                batchSetPoint = 50;
                AddNewCalPointGroup(fgCalPoints, groupIndex++, 3, flowPercentage, batchSetPoint, dlgCalType.CalibrationType);

                flowPercentage = 0.3;
                batchSetPoint = 30;
                AddNewCalPointGroup(fgCalPoints, groupIndex++, 3, flowPercentage, batchSetPoint, dlgCalType.CalibrationType);

                flowPercentage = 0.2;
                batchSetPoint = 20;
                AddNewCalPointGroup(fgCalPoints, groupIndex++, 3, flowPercentage, batchSetPoint, dlgCalType.CalibrationType);

                flowPercentage = 0.1;
                batchSetPoint = 10;
                AddNewCalPointGroup(fgCalPoints, groupIndex++, 3, flowPercentage, batchSetPoint, dlgCalType.CalibrationType);
            }

			dlgCalType.Close();

			inbEndZCalPoints.Value = DefEndZCalRepeatCount;

			// ListBox selection and row dragging let the user reorder rows; since
			// CreateCalibrationPoints numbers groups by row position, dragging changes the group
			// numbers given at OK.
			fgCalPoints.AutoSizeCols();
			fgCalPoints.SelectionMode = SelectionModeEnum.ListBox;
			fgCalPoints.AllowDragging = AllowDraggingEnum.Rows;
		}

        /// <summary>
        /// Creates measurement points according the controls value.
        /// The new points are added to the Measurements object.
        /// </summary>
        /// <param name="grid">Grid object to create points.</param>
        /// <param name="measurements">Measurements object to regist points.</param>
        /// <returns>Generated measurement points count.</returns>
        private int CreateMeasurementPoints(C1FlexGrid grid, WSD9Measurements measurements)
        {
            // Group numbers are handed out in a fixed order. With five valid grid rows, start zero
            // gets 01, flow factor 02, the grid groups 03 to 07 and end zero 08. Numbers 01 and 02
            // are used even when their repeat counts are zero.
            int totalAddedPointCount = 0;

            int groupIndex = 1;
            int addedPointCount 
                = CreateStartZeroCalibrationPoints(groupIndex);
            totalAddedPointCount += addedPointCount;
            groupIndex++;

            addedPointCount
                = CreateFlowFactorPoints(groupIndex);
            totalAddedPointCount += addedPointCount;
            groupIndex++;

            // Passed by reference because CreateCalibrationPoints advances the number once per row
            // that produced points, so the end zero group takes the next free number.
            addedPointCount
                = CreateCalibrationPoints(ref groupIndex);
            totalAddedPointCount += addedPointCount;

            addedPointCount
                = CreateEndZeroCalibrationPoints(groupIndex);
            totalAddedPointCount += addedPointCount;

            // butOK_Click stores this total in GeneratedPointsCount.
            return totalAddedPointCount;
        }

        /// <summary>
        /// Creates start zero calibration points to measurements.
        /// </summary>
        /// <param name="groupIndex">Group index value.</param>
        /// <returns>Generated measurement points count.</returns>
        private int CreateStartZeroCalibrationPoints(int groupIndex)
        {
            int addedPointCount = 0;
            // The numeric box holds a decimal, and the cast truncates toward zero; a count of 0
            // adds no points.
            int zeroCalRepeatCount = (int)inbStartZCalPoints.Value;

            for (int i = 0; i < zeroCalRepeatCount; i++)
            {
                WSD9ZeroCalibration zeroCal
                    = new WSD9ZeroCalibration(Transmitter, Measurements.ItemList, Measurements);

                // All start zero points share one group name; index 1 gives "01. " followed by the
                // localized text.
                zeroCal.GroupName = string.Format("{0:D2}. {1}", groupIndex, GetText(HKeygrpNameStartZeroCal));
                // Zero points are registered with a set point of 0.
                Measurements.Add(zeroCal, (double)0);

                addedPointCount++;
            }

            return addedPointCount;
        }


        /// <summary>
        /// Adds inbFFCalPoints copies of the selected batch type as one group, all sharing a set
        /// point converted from the typed batch size into base units; returns how many points were
        /// added.
        /// </summary>
        private int CreateFlowFactorPoints(int groupIndex)
        {
            int addedPointCount = 0;

            WSD9Item item = Transmitter.Items.GetItem(ItemIdFlowFactorMeasuredFlowRate).Clone();
            int ffZeroCalCount = (int)inbFFCalPoints.Value;

            double batchSizePercent = (double)inbFFFlowRatePercentage.Value;
            // The description is the flow percentage formatted with item 58's decimals; for
            // example, 100 with 2 decimals gives "100.00" under a culture that uses a point.
            string decimals = GetDecimalsFormat(item.Variables[0].Decimals);
            string description = batchSizePercent.ToString(decimals);

            // ToBaseUnit returns 0 when item 93 has no unit or a zero slope, so the points then
            // get a set point of 0.
            double ffBatchSetPoint = ToBaseUnit(ItemIdBatchSetPoint, (double)inbFFBatchSize.Value);

            // Without a selected InputOption, the type falls back to BatchUntilFlow.
            MeasurementTypeEnum ffCalType = MeasurementTypeEnum.BatchUntilFlow;
            if (cmbFFBatchType.SelectedItem != null)
            {
                InputOption opt = cmbFFBatchType.SelectedItem as InputOption;
                if (opt != null)
                {
                    ffCalType = (MeasurementTypeEnum)opt.Tag;
                }
            }

            for (int i = 0; i < ffZeroCalCount; i++)
            {
                // Each handled type builds a measurement bound to the Transmitter, the shared
                // ItemList and the parent collection; Zero and any other value add and count
                // nothing.
                switch (ffCalType)
                {
                    case MeasurementTypeEnum.Zero:
                        break;

                    case MeasurementTypeEnum.Batch:
                        {
                            WSD9BatchCalibration measurement
                                = new WSD9BatchCalibration(Transmitter, Measurements.ItemList, Measurements);
                            // The localized flow factor text acts as a format string with the
                            // description as {0}, and the result is prefixed with the group
                            // number, such as "02. ".
                            measurement.GroupName = string.Format("{0:D2}. {1}", groupIndex, string.Format(GetText(HKeygrpNameFFCal), description));

                            Measurements.Add(measurement, ffBatchSetPoint);
                            addedPointCount++;
                        }
                        break;

                    case MeasurementTypeEnum.BatchUntilFlow:
                        {
                            WSD9BatchUntilFlow measurement
                                = new WSD9BatchUntilFlow(Transmitter, Measurements.ItemList, Measurements);
                            measurement.GroupName = string.Format("{0:D2}. {1}", groupIndex, string.Format(GetText(HKeygrpNameFFCal), description));

                            Measurements.Add(measurement, ffBatchSetPoint);
                            addedPointCount++;
                        }
                        break;

                    case MeasurementTypeEnum.MasterTurbine:
                        {
                            WSD9MasterTurbineCalibration measurement
                                = new WSD9MasterTurbineCalibration(Transmitter, Measurements.ItemList, Measurements);
                            measurement.GroupName = string.Format("{0:D2}. {1}", groupIndex, string.Format(GetText(HKeygrpNameFFCal), description));

                            Measurements.Add(measurement, ffBatchSetPoint);
                            addedPointCount++;
                        }
                        break;

                    default:
                        break;
                }

            }

            return addedPointCount;
        }

        /// <summary>
        /// Walks the grid rows top to bottom and turns each valid data row into Points copies of
        /// that row's measurement type, in a group of its own; groupIndex is advanced by reference
        /// only for rows that produce a group.
        /// </summary>
        private int CreateCalibrationPoints(ref int groupIndex)
        {
            int addedPointCount = 0;

            WSD9Item item = Transmitter.Items.GetItem(ItemIdFlowFactorMeasuredFlowRate).Clone();

            foreach (Row row in fgCalPoints.Rows)
            {
                // Rows below Rows.Fixed are header rows and are skipped.
                if (row.Index >= fgCalPoints.Rows.Fixed)
                {
                    // These casts rely on the cells holding double, double, int and string values,
                    // as written by AddNewCalPointGroup or copied by AppendNewRow.
                    double batchSizePercent = (double)fgCalPoints.GetData(row.Index, (int)ColIdEnum.FlowRate);
                    double batchSetPoint = (double)fgCalPoints.GetData(row.Index, (int)ColIdEnum.BatchMax);
                    int calPointRepeatCount = (int)fgCalPoints.GetData(row.Index, (int)ColIdEnum.Points);
                    string grpName = (string)fgCalPoints.GetData(row.Index, (int)ColIdEnum.GroupName);
                    if (!string.IsNullOrEmpty(grpName))
                    {
                        // splits by ". " to get last string.
                        string[] grpNames = grpName.Split(new string[] { ". " }, StringSplitOptions.None);
                        // A name without ". " is kept whole. "01. X" becomes "X", so a row copied
                        // or dragged to a new position is renumbered below; only the text after
                        // the last ". " survives.
                        if (grpNames.Length > 1)
                        {
                            grpName = grpNames[grpNames.Length - 1];
                        }
                    }

                    string measTypeStr = (string)fgCalPoints.GetData(row.Index, (int)ColIdEnum.CalType);
                    // Text that matches none of the three localized names leaves Zero, and the
                    // check below then skips the row.
                    MeasurementTypeEnum measType = MeasurementTypeEnum.Zero;
                    if (measTypeStr.Equals(GetText(HSecEditMeasurement, HKeympNameBatchCal), StringComparison.CurrentCultureIgnoreCase))
                    {
                        measType = MeasurementTypeEnum.Batch;
                    }
                    else if (measTypeStr.Equals(GetText(HSecEditMeasurement, HKeympNameBatchUntilFlow), StringComparison.CurrentCultureIgnoreCase))
                    {
                        measType = MeasurementTypeEnum.BatchUntilFlow;
                    }
                    else if (measTypeStr.Equals(GetText(HSecEditMeasurement, HKeympNameMasterTurbineCalibration), StringComparison.CurrentCultureIgnoreCase))
                    {
                        measType = MeasurementTypeEnum.MasterTurbine;
                    }

                    // UI uses percentage value.
                    double calPointBatchMax = batchSetPoint;

                    // Converts to % unit value to base unit value - kg.
                    WSD9Item itemBatchSetPoint = Transmitter.Items.GetItem(ItemIdBatchSetPoint).Clone();
                    if (itemBatchSetPoint != null)
                    {
                        // If the unit is missing or its Slope is 0, calPointBatchMax keeps the
                        // displayed value unchanged, whereas ToBaseUnit returns 0 in that case.
                        // Example: with Offset 0 and Slope 1000, a displayed 50 becomes 0.05.
                        WSD9Unit unit = Transmitter.GetUnit(itemBatchSetPoint, itemBatchSetPoint.Variables[0]);
                        if (unit != null && unit.Slope != 0)
                        {
                            calPointBatchMax = (batchSetPoint - unit.Offset) / unit.Slope;
                        }
                    }

                    // A row yields points only when its flow rate, repeat count, type and name are
                    // all set; a skipped row leaves groupIndex unchanged, so the numbering has no
                    // gaps.
                    if (groupIndex != 0
                        && batchSizePercent != 0
                        && calPointRepeatCount != 0
                        && measType != MeasurementTypeEnum.Zero
                        && !string.IsNullOrEmpty(grpName))
                    {
                        string decimals = GetDecimalsFormat(item.Variables[0].Decimals);
                        string description = batchSizePercent.ToString(decimals);

                        for (int i = 0; i < calPointRepeatCount; i++)
                        {
                            switch (measType)
                            {
                                case MeasurementTypeEnum.Zero:
                                    break;

                                case MeasurementTypeEnum.Batch:
                                    {
                                        WSD9BatchCalibration measurement
                                            = new WSD9BatchCalibration(Transmitter, Measurements.ItemList, Measurements);
                                        // The stripped name gets the running group number; for
                                        // example, the first valid row becomes "03. " plus the
                                        // name.
                                        measurement.GroupName = string.Format("{0:D2}. {1}", groupIndex, grpName);
                                        Measurements.Add(measurement, calPointBatchMax);
                                        addedPointCount++;
                                    }
                                    break;

                                case MeasurementTypeEnum.BatchUntilFlow:
                                    {
                                        WSD9BatchUntilFlow measurement
                                            = new WSD9BatchUntilFlow(Transmitter, Measurements.ItemList, Measurements);
                                        measurement.GroupName = string.Format("{0:D2}. {1}", groupIndex, grpName);
                                        Measurements.Add(measurement, calPointBatchMax);
                                        addedPointCount++;
                                    }
                                    break;

                                case MeasurementTypeEnum.MasterTurbine:
                                    {
                                        WSD9MasterTurbineCalibration measurement
                                            = new WSD9MasterTurbineCalibration(Transmitter, Measurements.ItemList, Measurements);
                                        measurement.GroupName = string.Format("{0:D2}. {1}", groupIndex, grpName);
                                        Measurements.Add(measurement, calPointBatchMax);
                                        addedPointCount++;
                                    }
                                    break;

                                default:
                                    break;
                            }

                        }
                        // Advanced once per row, after all its repeats, so every repeat of the row
                        // shares one group number.
                        groupIndex++;
                    }

                }
            }

            return addedPointCount;
        }

        /// <summary>
        /// Creates end zero calibration points to measurements.
        /// </summary>
        /// <param name="groupIndex">Group index value.</param>
        /// <returns>Generated measurement points count.</returns>
        private int CreateEndZeroCalibrationPoints(int groupIndex)
        {
            int addedPointCount = 0;
            // Same truncating cast as the start count; 0 adds no end zero points.
            int zeroCalRepeatCount = (int)inbEndZCalPoints.Value;

            for (int i = 0; i < zeroCalRepeatCount; i++)
            {
                WSD9ZeroCalibration zeroCal
                    = new WSD9ZeroCalibration(Transmitter, Measurements.ItemList, Measurements);

                // Takes the number after the last calibration group; for example, 09 when groups
                // 03 to 08 were used.
                zeroCal.GroupName = string.Format("{0:D2}. {1}", groupIndex, GetText(HKeygrpNameEndZeroCal));
                Measurements.Add(zeroCal, (double)0);

                addedPointCount++;
            }

            return addedPointCount;
        }

        /// <summary>
        /// Rebuilds the grid layout: only the header row is kept, and columns are created per
        /// ColIdEnum with data types, alignment and localized captions; every column has in-place
        /// editing turned off.
        /// </summary>
        private void InitializeCalPointGrid(C1FlexGrid grid)
        {
            // Sets count of rows and columns.
            grid.Rows.Count = 1;
            // Setting both Count and Fixed to 1 discards any earlier data rows.
            grid.Rows.Fixed = 1;

            grid.Cols.Count = (int)ColIdEnum.Count;
            // The last column, GroupName, stretches over the remaining width.
            grid.ExtendLastCol = true;

            Column col = null;
            WSD9Item item = null;

            // Flow rate column is fixed.
            col = grid.Cols[(int)ColIdEnum.FlowRate];
            // The double type matters because CreateCalibrationPoints casts this cell straight to
            // double.
            col.DataType = typeof(double);
            col.TextAlign = TextAlignEnum.RightCenter;
            col.TextAlignFixed = TextAlignEnum.CenterCenter;
            col.AllowEditing = false;

            item = Transmitter.Items.GetItem(ItemIdFlowFactorMeasuredFlowRate);
            // The caption carries the unit on a second line; if the item lookup gives null, the
            // column keeps no format and no caption.
            ChangeDecimalsAndUnits(item, col, GetText(HKeycolNameFlowRate));

            //  Batch max column is fixed
            col = grid.Cols[(int)ColIdEnum.BatchMax];
            col.DataType = typeof(double);
            col.TextAlign = TextAlignEnum.RightCenter;
            col.TextAlignFixed = TextAlignEnum.CenterCenter;
            col.AllowEditing = false;

            item = Transmitter.Items.GetItem(ItemIdBatchSetPoint);
            ChangeDecimalsAndUnits(item, col, GetText(HKeycolNameBatchSetPoint));

            // Points column
            col = grid.Cols[(int)ColIdEnum.Points];
            // The int type matches the direct int cast in CreateCalibrationPoints.
            col.DataType = typeof(int);
            col.Caption = GetText(HKeycolNamePoints);
            col.TextAlign = TextAlignEnum.RightCenter;
            col.TextAlignFixed = TextAlignEnum.CenterBottom;
            col.AllowEditing = false;

            // Measurement type column
            col = null;
            col = grid.Cols[(int)ColIdEnum.CalType];
            col.DataType = typeof(string);
            col.Caption = GetText(HKeycolNameCalType);
            col.TextAlign = TextAlignEnum.LeftCenter;
            col.TextAlignFixed = TextAlignEnum.CenterBottom;
            col.AllowEditing = false;

            
            // WSD9 Ver.9.14.0: Group name column
            col = null;
            col = grid.Cols[(int)ColIdEnum.GroupName];
            col.DataType = typeof(string);
            col.Caption = GetText(HKeycolNameGroupName);
            col.TextAlign = TextAlignEnum.LeftCenter;
            col.TextAlignFixed = TextAlignEnum.CenterBottom;
            col.AllowEditing = false;

            col = null;
            
            // At this point only the header row exists, so it gets a height of 50, which fits the
            // two-line captions; rows added later are not touched by this loop.
            foreach (Row row in grid.Rows)
            {
                if (row.Index == 0)
                {
                    // Column names row.
                    row.Height = 50;
                }
                else
                {
                    row.Height = 20;
                }
            }
        }

        /// <summary>
        /// Appends one grid row describing a calibration group. The flow and batch values arrive in
        /// base units and are shown in display units through Transmitter.ToUnit for items 58 and
        /// 93. Returns false only when grid is null.
        /// </summary>
        private bool AddNewCalPointGroup(C1FlexGrid grid, int index, int repeatCount, double flowPercentage, double batchSetPoint, MeasurementTypeEnum measType)
        {
            bool itemAdded = false;
            if (grid == null)
            {
                return itemAdded;
            }

            // These fallbacks apply only when the item lookup gives null.
            double batchPercentage = 0.5;      // Initialize arbitrary number.
            WSD9Item item = Transmitter.Items.GetItem(ItemIdFlowFactorMeasuredFlowRate).Clone();
            if (item != null)
            {
                batchPercentage = Transmitter.ToUnit(flowPercentage, item.ItemID, 0);
            }

            double maxValue = 50.0;      // Initialize arbitrary number.
            item = Transmitter.Items.GetItem(ItemIdBatchSetPoint).Clone();
            if (item != null)
            {
                maxValue = Transmitter.ToUnit(batchSetPoint, item.ItemID, 0);
            }

            // Formatting runs in two steps: first "NN. " plus the localized text, then that string
            // is used as a format, so a {0} in the text receives the flow rate formatted with the
            // FlowRate column's Format. Index 2 gives the prefix "02. ".
            string groupNameFormat = string.Format("{0:D2}. {1}", index, GetText(HKeygrpNameCalPoint));
            string groupName = string.Format(groupNameFormat, batchPercentage.ToString(grid.Cols[(int)ColIdEnum.FlowRate].Format));

            Row newRow = grid.Rows.Add();
            grid.SetData(newRow.Index, (int)ColIdEnum.FlowRate, batchPercentage);
            grid.SetData(newRow.Index, (int)ColIdEnum.BatchMax, maxValue);
            grid.SetData(newRow.Index, (int)ColIdEnum.Points, repeatCount);
            // The cell stores the localized type name, not the enum; CreateCalibrationPoints maps
            // the name back by comparing text.
            grid.SetData(newRow.Index, (int)ColIdEnum.CalType, GetMeasurementTypeName(measType));
            grid.SetData(newRow.Index, (int)ColIdEnum.GroupName, groupName);
            
            itemAdded = true;

            return itemAdded;
        }

        /// <summary>
        /// Maps a type to its localized name from HSecEditMeasurement; Unkown and any other value
        /// give an empty string, which later matches no type, so such a row is skipped.
        /// </summary>
        private string GetMeasurementTypeName(MeasurementTypeEnum measType)
        {
            string result = string.Empty;

            switch (measType)
            {
                case MeasurementTypeEnum.Zero:
                    result = GetText(HSecEditMeasurement, HKeympNameZeroCal);
                    break;

                case MeasurementTypeEnum.Batch:
                    result = GetText(HSecEditMeasurement, HKeympNameBatchCal);
                    break;

                case MeasurementTypeEnum.BatchUntilFlow:
                    result = GetText(HSecEditMeasurement, HKeympNameBatchUntilFlow);
                    break;

                case MeasurementTypeEnum.MasterTurbine:
                    result = GetText(HSecEditMeasurement, HKeympNameMasterTurbineCalibration);
                    break;

                default:
                break;
            }

            return result;
        }



        /// <summary>
        /// Sets Decimals and Unit of C1FlexGrid column.
        /// </summary>
        /// <param name="item">The target item to display in the speficied column.</param>
        /// <param name="column">Column to edit.</param>
        /// <param name="columnTitle">Title of column.</param>
        /// <returns>Result of this method.</returns>
        private bool ChangeDecimalsAndUnits(WSD9Item item, Column column, string columnTitle)
        {
            // Returns false and leaves the column unchanged when either argument is null.
            if (item == null || column == null)
            {
                return false;
            }

            // Uses default unit.
            column.Format = GetDecimalsFormat(item.Variables[0].Decimals);
            // The CRLF splits the caption into a title line and a unit line, which is why the
            // header row is 50 high.
            string caption = string.Format("{0}\r\n{1}", columnTitle, item.GetUnitName());
            column.Caption = caption;

            return true;
        }

        /// <summary>
        /// Gets the number format string for the specified count of decimals.
        /// </summary>
        /// <param name="decimals">Count of decimals.</param>
        /// <returns>Number format string.</returns>
        private string GetDecimalsFormat(int decimals)
        {
            string format = string.Empty;

            if (decimals == 0)
            {
                format = "0#";
            }
            else
            {
                if (decimals > DefDecimalsMaxCount)
                {
                    decimals = DefDecimalsMaxCount;
                }
                format = "0." + new string('0', decimals);
            }

            return format;
        }

        /// <summary>
        /// Ignores header rows. For the CalType column it first installs a pipe-separated combo
        /// list of the three type names, so the editor offers only names that
        /// CreateCalibrationPoints can parse.
        /// </summary>
        private void StartEditing(int row, int col)
        {
            if (row < fgCalPoints.Rows.Fixed)
            {
                return;
            }

            if (col == (int)ColIdEnum.CalType)
            {
                StringBuilder sb = new StringBuilder(GetText(HSecEditMeasurement,HKeympNameBatchCal));
                sb.AppendFormat("|{0}", GetText(HSecEditMeasurement, HKeympNameBatchUntilFlow));
				sb.AppendFormat("|{0}", GetText(HSecEditMeasurement, HKeympNameMasterTurbineCalibration));

                fgCalPoints.Cols[col].ComboList = sb.ToString();
                fgCalPoints.StartEditing(row, col);
                return;
            }

            fgCalPoints.StartEditing(row, col);
        }

        /// <summary>
        /// Inverts a linear unit as (value - Offset) / Slope using the item's first variable;
        /// returns 0 when the item or unit is missing or the slope is 0. Example: Offset 0 and
        /// Slope 0.001 turn 50 into 50000.
        /// </summary>
        private double ToBaseUnit(int itemID, double value)
        {
            double result = 0;

            WSD9Item item = Transmitter.Items.GetItem(itemID);
            if (item != null)
            {
                WSD9Unit unit
                    = Transmitter.GetUnit(item, item.Variables[0]);

                if (unit != null && unit.Slope != 0)
                {
                    result = (value - unit.Offset) / unit.Slope;
                }
            }

            return result;
        }

        /// <summary>
        /// Copies the given data row into a new row at the bottom, skipping column 0. The group
        /// name is copied with its old number, which is stripped and replaced when points are
        /// created. An index below Rows.Fixed, such as -1, or past the last row returns false.
        /// </summary>
        private bool AppendNewRow(int rowIndex)
        {
            bool addedResult = false;

            if (rowIndex >= fgCalPoints.Rows.Fixed && rowIndex < fgCalPoints.Rows.Count)
            {
                // Copies the row displayed.
                Row srcRow = fgCalPoints.Rows[rowIndex];
                Row newRow = fgCalPoints.Rows.Add();
                for (int col = 1; col < fgCalPoints.Cols.Count; col++)
                {
                    fgCalPoints[newRow.Index, col] = fgCalPoints[srcRow.Index, col];
                }

                addedResult = true;
            }

            return addedResult;
        }

        /// <summary>
        /// Uses the same range check as AppendNewRow; the rows below move up, and their group
        /// numbers follow their new positions when points are created.
        /// </summary>
        private bool DeleteRow(int rowIndex)
        {
            bool removedResult = false;

            if (rowIndex >= fgCalPoints.Rows.Fixed && rowIndex < fgCalPoints.Rows.Count)
            {
                // Removes the row displayed.
                fgCalPoints.Rows.Remove(rowIndex);
                removedResult = true;
            }

            return removedResult;
        }


        private void EditItemList()
        {
            // The editor receives a clone, so Cancel leaves Measurements.ItemList untouched; only
            // OK replaces it.
            ItemListEditor dlg = new ItemListEditor(Measurements.ItemList.Clone(), Transmitter.Parent, Transmitter, Settings, Localizer);

            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                // Saves changed item list to Measurements.
                Measurements.ItemList = dlg.ItemList;

                // Solves bug in this (WSD9 Ver.9.0.3.0) ver....
                // ItemListElement created without PenColor...?
                foreach (WSD9ItemListElement item in Measurements.ItemList)
                {
                    if (item.PenColor.IsEmpty)
                    {
                        item.PenColor = Color.Black;
                    }
                }
            }
        }

        #endregion // Methods

        #region C1FlexGrid event handlers

        private void fgCalPoints_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // The hit row and column are forwarded as they are; StartEditing rejects header rows.
            HitTestInfo hit = fgCalPoints.HitTest(e.Location);
            StartEditing(hit.Row, hit.Column);
        }

        private void fgCalPoints_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter starts editing only on a data row outside the fixed column 0.
            if (fgCalPoints.Row >= fgCalPoints.Rows.Fixed && fgCalPoints.Col > (int)ColIdEnum.Fixed)
            {
                if (e.KeyCode == Keys.Return)
                {
                    StartEditing(fgCalPoints.Row, fgCalPoints.Col);
                }
            }
        }

        #endregion // C1FlexGrid event handlers

        #region Control event handlers

        private void butAdd_Click(object sender, EventArgs e)
        {
            // Copies the current row; nothing happens when no data row is current.
            AppendNewRow(fgCalPoints.Row);
        }

        private void butDelete_Click(object sender, EventArgs e)
        {
            // Deletes the current row; header rows are never removed.
            DeleteRow(fgCalPoints.Row);
        }

        private void butOK_Click(object sender, EventArgs e)
        {
            // Points are created and counted before DialogResult is set, which closes the modal
            // form. Cancel closes through its designer DialogResult and creates nothing.
            GeneratedPointsCount = CreateMeasurementPoints(fgCalPoints, Measurements);

            this.DialogResult = DialogResult.OK;
        }

        private void butEditLoggedItems_Click(object sender, EventArgs e)
        {
            EditItemList();
        }

        #endregion // Control event handlers

        #region Controls

        /// <summary>
        /// Disposes the designer component container when disposing is true, then lets the base
        /// form release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: a C1Sizer holds an input panel above the grid, one below it, and the OK
        /// and Cancel buttons. It wires the Load, Shown and FormClosed handlers, the grid key and
        /// double-click handlers and the button clicks, and makes OK the AcceptButton and Cancel
        /// the CancelButton.
        /// </summary>
        private void InitializeComponent()
        {
            this.sizerMisc = new C1.Win.C1Sizer.C1Sizer();
            this.fgCalPoints = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.ipnaZCEnd = new C1.Win.C1InputPanel.C1InputPanel();
            this.ighEndZCal = new C1.Win.C1InputPanel.InputGroupHeader();
            this.lblEndZCal = new C1.Win.C1InputPanel.InputLabel();
            this.inbEndZCalPoints = new C1.Win.C1InputPanel.InputNumericBox();
            this.lblEndZCalPoints = new C1.Win.C1InputPanel.InputLabel();
            this.ighLoggedItems = new C1.Win.C1InputPanel.InputGroupHeader();
            this.butEditLoggedItems = new C1.Win.C1InputPanel.InputButton();
            this.ipanMisc = new C1.Win.C1InputPanel.C1InputPanel();
            this.ighStartZCal = new C1.Win.C1InputPanel.InputGroupHeader();
            this.lblStartZCal = new C1.Win.C1InputPanel.InputLabel();
            this.inbStartZCalPoints = new C1.Win.C1InputPanel.InputNumericBox();
            this.lblStartZCalPoints = new C1.Win.C1InputPanel.InputLabel();
            this.ighFFCal = new C1.Win.C1InputPanel.InputGroupHeader();
            this.lblFFCal = new C1.Win.C1InputPanel.InputLabel();
            this.inbFFCalPoints = new C1.Win.C1InputPanel.InputNumericBox();
            this.lblFFCalPoints = new C1.Win.C1InputPanel.InputLabel();
            this.lblFlowRate = new C1.Win.C1InputPanel.InputLabel();
            this.inbFFFlowRatePercentage = new C1.Win.C1InputPanel.InputNumericBox();
            this.lblFlowRateUnit = new C1.Win.C1InputPanel.InputLabel();
            this.lblBatchSize = new C1.Win.C1InputPanel.InputLabel();
            this.inbFFBatchSize = new C1.Win.C1InputPanel.InputNumericBox();
            this.lblBatchSizeUnit = new C1.Win.C1InputPanel.InputLabel();
            this.lblFFBatchType = new C1.Win.C1InputPanel.InputLabel();
            this.cmbFFBatchType = new C1.Win.C1InputPanel.InputComboBox();
            this.ighCalPoints = new C1.Win.C1InputPanel.InputGroupHeader();
            this.butAdd = new C1.Win.C1InputPanel.InputButton();
            this.butDelete = new C1.Win.C1InputPanel.InputButton();
            this.butCancel = new C1.Win.C1Input.C1Button();
            this.butOK = new C1.Win.C1Input.C1Button();
            ((System.ComponentModel.ISupportInitialize)(this.sizerMisc)).BeginInit();
            this.sizerMisc.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fgCalPoints)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ipnaZCEnd)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ipanMisc)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.butCancel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.butOK)).BeginInit();
            this.SuspendLayout();
            // 
            // sizerMisc
            // 
            this.sizerMisc.Controls.Add(this.fgCalPoints);
            this.sizerMisc.Controls.Add(this.ipnaZCEnd);
            this.sizerMisc.Controls.Add(this.ipanMisc);
            this.sizerMisc.Controls.Add(this.butCancel);
            this.sizerMisc.Controls.Add(this.butOK);
            this.sizerMisc.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sizerMisc.GridDefinition = "37.2670807453416:False:True;37.7329192546584:False:False;18.0124223602484:False:T" +
                "rue;3.88198757763975:False:True;\t68.1992337164751:False:False;14.367816091954:Fa" +
                "lse:True;14.367816091954:False:True;";
            this.sizerMisc.Location = new System.Drawing.Point(0, 0);
            this.sizerMisc.Name = "sizerMisc";
            this.sizerMisc.Size = new System.Drawing.Size(522, 644);
            this.sizerMisc.TabIndex = 0;
            this.sizerMisc.Text = "c1Sizer1";
            // 
            // fgCalPoints
            // 
            this.fgCalPoints.ColumnInfo = "10,1,0,0,0,95,Columns:";
            this.fgCalPoints.Location = new System.Drawing.Point(4, 248);
            this.fgCalPoints.Name = "fgCalPoints";
            this.fgCalPoints.Rows.DefaultSize = 19;
            this.fgCalPoints.Size = new System.Drawing.Size(514, 243);
            this.fgCalPoints.TabIndex = 18;
            this.fgCalPoints.KeyDown += new System.Windows.Forms.KeyEventHandler(this.fgCalPoints_KeyDown);
            this.fgCalPoints.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.fgCalPoints_MouseDoubleClick);
            // 
            // ipnaZCEnd
            // 
            this.ipnaZCEnd.AutoSizeElement = C1.Framework.AutoSizeElement.Both;
            this.ipnaZCEnd.CapturedElement = null;
            this.ipnaZCEnd.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.ipnaZCEnd.Items.Add(this.ighEndZCal);
            this.ipnaZCEnd.Items.Add(this.lblEndZCal);
            this.ipnaZCEnd.Items.Add(this.inbEndZCalPoints);
            this.ipnaZCEnd.Items.Add(this.lblEndZCalPoints);
            this.ipnaZCEnd.Items.Add(this.ighLoggedItems);
            this.ipnaZCEnd.Items.Add(this.butEditLoggedItems);
            this.ipnaZCEnd.Location = new System.Drawing.Point(4, 495);
            this.ipnaZCEnd.Name = "ipnaZCEnd";
            this.ipnaZCEnd.Size = new System.Drawing.Size(514, 116);
            this.ipnaZCEnd.TabIndex = 17;
            this.ipnaZCEnd.VisualStyle = C1.Win.C1InputPanel.VisualStyle.Custom;
            // 
            // ighEndZCal
            // 
            this.ighEndZCal.Collapsible = true;
            this.ighEndZCal.Name = "ighEndZCal";
            this.ighEndZCal.Text = "Zero calibration before test";
            // 
            // lblEndZCal
            // 
            this.lblEndZCal.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.lblEndZCal.Name = "lblEndZCal";
            this.lblEndZCal.Text = "Add:";
            this.lblEndZCal.Width = 150;
            // 
            // inbEndZCalPoints
            // 
            this.inbEndZCalPoints.Break = C1.Win.C1InputPanel.BreakType.None;
            this.inbEndZCalPoints.Name = "inbEndZCalPoints";
            // 
            // lblEndZCalPoints
            // 
            this.lblEndZCalPoints.Name = "lblEndZCalPoints";
            this.lblEndZCalPoints.Text = "points";
            // 
            // ighLoggedItems
            // 
            this.ighLoggedItems.Collapsible = true;
            this.ighLoggedItems.Name = "ighLoggedItems";
            this.ighLoggedItems.Text = "Logged items during calibration";
            // 
            // butEditLoggedItems
            // 
            this.butEditLoggedItems.Image = global::BrivaNo.Properties.Resources.EditTableHS;
            this.butEditLoggedItems.Name = "butEditLoggedItems";
            this.butEditLoggedItems.Text = "Edit Item List...";
            this.butEditLoggedItems.Click += new System.EventHandler(this.butEditLoggedItems_Click);
            // 
            // ipanMisc
            // 
            this.ipanMisc.AutoSizeElement = C1.Framework.AutoSizeElement.Both;
            this.ipanMisc.CapturedElement = null;
            this.ipanMisc.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.ipanMisc.Items.Add(this.ighStartZCal);
            this.ipanMisc.Items.Add(this.lblStartZCal);
            this.ipanMisc.Items.Add(this.inbStartZCalPoints);
            this.ipanMisc.Items.Add(this.lblStartZCalPoints);
            this.ipanMisc.Items.Add(this.ighFFCal);
            this.ipanMisc.Items.Add(this.lblFFCal);
            this.ipanMisc.Items.Add(this.inbFFCalPoints);
            this.ipanMisc.Items.Add(this.lblFFCalPoints);
            this.ipanMisc.Items.Add(this.lblFlowRate);
            this.ipanMisc.Items.Add(this.inbFFFlowRatePercentage);
            this.ipanMisc.Items.Add(this.lblFlowRateUnit);
            this.ipanMisc.Items.Add(this.lblBatchSize);
            this.ipanMisc.Items.Add(this.inbFFBatchSize);
            this.ipanMisc.Items.Add(this.lblBatchSizeUnit);
            this.ipanMisc.Items.Add(this.lblFFBatchType);
            this.ipanMisc.Items.Add(this.cmbFFBatchType);
            this.ipanMisc.Items.Add(this.ighCalPoints);
            this.ipanMisc.Items.Add(this.butAdd);
            this.ipanMisc.Items.Add(this.butDelete);
            this.ipanMisc.Location = new System.Drawing.Point(4, 4);
            this.ipanMisc.Name = "ipanMisc";
            this.ipanMisc.Size = new System.Drawing.Size(514, 240);
            this.ipanMisc.TabIndex = 16;
            this.ipanMisc.VisualStyle = C1.Win.C1InputPanel.VisualStyle.Custom;
            // 
            // ighStartZCal
            // 
            this.ighStartZCal.Collapsible = true;
            this.ighStartZCal.Name = "ighStartZCal";
            this.ighStartZCal.Text = "Zero calibration before test";
            // 
            // lblStartZCal
            // 
            this.lblStartZCal.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.lblStartZCal.Name = "lblStartZCal";
            this.lblStartZCal.Text = "Add:";
            this.lblStartZCal.Width = 150;
            // 
            // inbStartZCalPoints
            // 
            this.inbStartZCalPoints.Break = C1.Win.C1InputPanel.BreakType.None;
            this.inbStartZCalPoints.Name = "inbStartZCalPoints";
            // 
            // lblStartZCalPoints
            // 
            this.lblStartZCalPoints.Name = "lblStartZCalPoints";
            this.lblStartZCalPoints.Text = "points";
            // 
            // ighFFCal
            // 
            this.ighFFCal.Collapsible = true;
            this.ighFFCal.Name = "ighFFCal";
            this.ighFFCal.Text = "Flow Factor Calibration";
            // 
            // lblFFCal
            // 
            this.lblFFCal.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.lblFFCal.Name = "lblFFCal";
            this.lblFFCal.Text = "Add:";
            this.lblFFCal.Width = 150;
            // 
            // inbFFCalPoints
            // 
            this.inbFFCalPoints.Break = C1.Win.C1InputPanel.BreakType.None;
            this.inbFFCalPoints.Name = "inbFFCalPoints";
            // 
            // lblFFCalPoints
            // 
            this.lblFFCalPoints.Break = C1.Win.C1InputPanel.BreakType.Row;
            this.lblFFCalPoints.Name = "lblFFCalPoints";
            this.lblFFCalPoints.Text = "points";
            // 
            // lblFlowRate
            // 
            this.lblFlowRate.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.lblFlowRate.Name = "lblFlowRate";
            this.lblFlowRate.Text = "At Flow rate:";
            this.lblFlowRate.Width = 150;
            // 
            // inbFFFlowRatePercentage
            // 
            this.inbFFFlowRatePercentage.Break = C1.Win.C1InputPanel.BreakType.None;
            this.inbFFFlowRatePercentage.Name = "inbFFFlowRatePercentage";
            // 
            // lblFlowRateUnit
            // 
            this.lblFlowRateUnit.Break = C1.Win.C1InputPanel.BreakType.Row;
            this.lblFlowRateUnit.Name = "lblFlowRateUnit";
            this.lblFlowRateUnit.Text = "%";
            // 
            // lblBatchSize
            // 
            this.lblBatchSize.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.lblBatchSize.Name = "lblBatchSize";
            this.lblBatchSize.Text = "Batch size:";
            this.lblBatchSize.Width = 150;
            // 
            // inbFFBatchSize
            // 
            this.inbFFBatchSize.Break = C1.Win.C1InputPanel.BreakType.None;
            this.inbFFBatchSize.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.inbFFBatchSize.Name = "inbFFBatchSize";
            // 
            // lblBatchSizeUnit
            // 
            this.lblBatchSizeUnit.Break = C1.Win.C1InputPanel.BreakType.Row;
            this.lblBatchSizeUnit.Name = "lblBatchSizeUnit";
            this.lblBatchSizeUnit.Text = "kg";
            // 
            // lblFFBatchType
            // 
            this.lblFFBatchType.HorizontalAlign = C1.Win.C1InputPanel.InputContentAlignment.Far;
            this.lblFFBatchType.Name = "lblFFBatchType";
            this.lblFFBatchType.Text = "Batch type:";
            this.lblFFBatchType.Width = 150;
            // 
            // cmbFFBatchType
            // 
            this.cmbFFBatchType.Name = "cmbFFBatchType";
            this.cmbFFBatchType.Width = 250;
            // 
            // ighCalPoints
            // 
            this.ighCalPoints.Collapsible = true;
            this.ighCalPoints.Name = "ighCalPoints";
            this.ighCalPoints.Text = "Calibrations points";
            // 
            // butAdd
            // 
            this.butAdd.Break = C1.Win.C1InputPanel.BreakType.None;
            this.butAdd.Image = global::BrivaNo.Properties.Resources.Add;
            this.butAdd.Name = "butAdd";
            this.butAdd.Click += new System.EventHandler(this.butAdd_Click);
            // 
            // butDelete
            // 
            this.butDelete.Image = global::BrivaNo.Properties.Resources.Delete;
            this.butDelete.Name = "butDelete";
            this.butDelete.Click += new System.EventHandler(this.butDelete_Click);
            // 
            // butCancel
            // 
            this.butCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.butCancel.Location = new System.Drawing.Point(443, 615);
            this.butCancel.Name = "butCancel";
            this.butCancel.Size = new System.Drawing.Size(75, 25);
            this.butCancel.TabIndex = 15;
            this.butCancel.Text = "Cancel";
            this.butCancel.UseVisualStyleBackColor = true;
            // 
            // butOK
            // 
            this.butOK.Location = new System.Drawing.Point(364, 615);
            this.butOK.Name = "butOK";
            this.butOK.Size = new System.Drawing.Size(75, 25);
            this.butOK.TabIndex = 14;
            this.butOK.Text = "OK";
            this.butOK.UseVisualStyleBackColor = true;
            this.butOK.Click += new System.EventHandler(this.butOK_Click);
            // 
            // WSD9FormNewCalibration
            // 
            this.AcceptButton = this.butOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(246)))), ((int)(((byte)(246)))));
            this.CancelButton = this.butCancel;
            this.ClientSize = new System.Drawing.Size(522, 644);
            this.Controls.Add(this.sizerMisc);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WSD9FormNewCalibration";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "WSD9FormNewCalibration";
            this.VisualStyleHolder = C1.Win.C1Ribbon.VisualStyle.Custom;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.WSD9FormNewCalibration_FormClosed);
            this.Load += new System.EventHandler(this.WSD9FormNewCalibration_Load);
            this.Shown += new System.EventHandler(this.WSD9FormNewCalibration_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.sizerMisc)).EndInit();
            this.sizerMisc.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.fgCalPoints)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ipnaZCEnd)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ipanMisc)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.butCancel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.butOK)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion // Controls

        #region Properties

        // From C1 component
        private System.ComponentModel.IContainer components;
        private C1.Win.C1Sizer.C1Sizer sizerMisc;
        private C1.Win.C1Input.C1Button butOK;

        private C1.Win.C1InputPanel.C1InputPanel ipanMisc;
        private C1.Win.C1Input.C1Button butCancel;

        private C1.Win.C1InputPanel.InputGroupHeader ighStartZCal;
        private C1.Win.C1InputPanel.InputLabel lblStartZCal;
        /// <summary>
        /// The value is read as the start zero repeat count when OK is pressed.
        /// </summary>
        private C1.Win.C1InputPanel.InputNumericBox inbStartZCalPoints;
        private C1.Win.C1InputPanel.InputLabel lblStartZCalPoints;

        private C1.Win.C1InputPanel.InputGroupHeader ighFFCal;
        private C1.Win.C1InputPanel.InputLabel lblFFCal;
        private C1.Win.C1InputPanel.InputNumericBox inbFFCalPoints;
        private C1.Win.C1InputPanel.InputLabel lblFFCalPoints;
        private C1.Win.C1InputPanel.InputLabel lblFlowRate;
        private C1.Win.C1InputPanel.InputNumericBox inbFFFlowRatePercentage;
        private C1.Win.C1InputPanel.InputLabel lblFlowRateUnit;

        private C1.Win.C1InputPanel.InputGroupHeader ighCalPoints;
        private C1.Win.C1InputPanel.InputButton butAdd;
        private C1.Win.C1InputPanel.InputButton butDelete;

        /// <summary>
        /// Holds one row per calibration group; row order decides the group numbers given at OK.
        /// </summary>
        private C1.Win.C1FlexGrid.C1FlexGrid fgCalPoints;
        private C1.Win.C1InputPanel.C1InputPanel ipnaZCEnd;

        private C1.Win.C1InputPanel.InputGroupHeader ighEndZCal;
        private C1.Win.C1InputPanel.InputLabel lblEndZCal;
        private C1.Win.C1InputPanel.InputNumericBox inbEndZCalPoints;
        private C1.Win.C1InputPanel.InputLabel lblEndZCalPoints;

        // Default value for zero calibration repeat count
        private const decimal DefStartZCalRepeatCount = 3;

        // Default value for FF zero calibration repeat count
        private const decimal DefFFZCalRepeatCount = 3;

        // Default value for calibration repeat count
        private const decimal DefCalRepeatCount = 3;

        // Default value for zero calibration repeat count
        private const decimal DefEndZCalRepeatCount = 3;

        // Default value for FF flow persentage
        private const decimal DefFFCalFlowPercentage = 100;

        // Default value for FF batch size
        private const decimal DefFFCalBatchSize = 50;

        private C1.Win.C1InputPanel.InputGroupHeader ighLoggedItems;
        private C1.Win.C1InputPanel.InputButton butEditLoggedItems;
        private C1.Win.C1InputPanel.InputLabel lblFFBatchType;
        private C1.Win.C1InputPanel.InputComboBox cmbFFBatchType;
        private C1.Win.C1InputPanel.InputLabel lblBatchSize;
        private C1.Win.C1InputPanel.InputNumericBox inbFFBatchSize;
        private C1.Win.C1InputPanel.InputLabel lblBatchSizeUnit;

        /// <summary>
        /// Unkown is never produced by this form; Zero marks zero points and also serves as the
        /// no-match result when type names are parsed from grid cells.
        /// </summary>
        public enum MeasurementTypeEnum
        {
            Unkown = 0,
            Zero = 1,
            Batch = 2,
            BatchUntilFlow = 3,
			MasterTurbine = 4,
		};


        /// <summary>
        /// Receives every created point; its ItemList is shared with each new measurement and can
        /// be replaced through EditItemList.
        /// </summary>
        public WSD9Measurements Measurements { get; set; }
        public IWSD9Transmitter Transmitter { get; set; }

        public bool FormLoad { get; set; }
        public WSD9Localizer Localizer { get; set; }
        public WSD9Settings Settings { get; set; }
        /// <summary>
        /// Set only by butOK_Click, so it stays 0 when the dialog is cancelled.
        /// </summary>
        public int GeneratedPointsCount { get; set; }

        #endregion // Properties
    }
}

#endregion // Namespace BrivaNo
