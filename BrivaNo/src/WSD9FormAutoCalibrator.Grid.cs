/*
 * Sets up the measurement grid's columns (data type, localized caption, alignment, editability and
 * number format) and keeps number formats and unit captions in step with transmitter items whose
 * decimal count can be changed. Columns are looked up by the name of their ColIDMeasurements
 * member, and DecrementDecimals also relies on the enum order matching the grid's column
 * positions. A resolution change goes in a fixed order: ChangeDecimals adjusts the item's
 * decimals, ChangeDecimalsAndUnits rewrites the column format and caption from that item, and a
 * refresh redraws rows through UpdateMeasurementPoint. GetDecimalsFormat and ChangeDecimals both
 * keep decimal counts within 0 to 8.
 */
using C1.Win.C1FlexGrid;
using System;
using System.Globalization;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using TelsaVan;

namespace BrivaNo
{
    public partial class WSD9FormAutoCalibrator : ChildRibbonForm
    {
        /// <summary>
        /// Gets grid format.
        /// </summary>
        private bool SetGridFormat(C1FlexGrid grid)
        {
            // Returns false without touching anything when no grid is given, and true once every
            // column and row has been formatted.
            if (grid == null) return false;

            // Editing is enabled for the whole grid, so each column below must turn it off itself;
            // only SetPoint, Selected and Note leave it on.
            grid.AllowEditing = true;

            // get culture info to use it for grid formatting
            CultureInfo ci = new CultureInfo(Settings.UICultureName);

            // Each column is found by its enum member's name, so the grid's column names must
            // match ColIDMeasurements exactly or the lookup will not find the column.
            Column col = grid.Cols[ColIDMeasurements.ID.ToString()];
            col.DataType = typeof(int);
            col.Caption = GetText(HKeycolNameID);
            col.TextAlign = TextAlignEnum.RightCenter;
            col.TextAlignFixed = TextAlignEnum.CenterCenter;
            col.AllowEditing = false;
            col.AllowDragging = false;

            col = grid.Cols[ColIDMeasurements.State.ToString()];
            // The state column holds images, so its header caption is a single space rather than a
            // localized title.
            col.DataType = typeof(System.Drawing.Image);
            col.Caption = " ";
            col.TextAlign = TextAlignEnum.CenterCenter;
            col.TextAlignFixed = TextAlignEnum.CenterCenter;
            col.AllowEditing = false;
            col.AllowDragging = false;

            col = grid.Cols[ColIDMeasurements.DateTime.ToString()];
            col.DataType = typeof(System.DateTime);
            col.Caption = GetText(HKeycolNameDateTime);
            col.TextAlign = TextAlignEnum.CenterCenter;
            col.TextAlignFixed = TextAlignEnum.CenterCenter;
            col.AllowEditing = false;
            // Combines the UI culture's short date pattern with a fixed 24-hour time, so under
            // en-US the format becomes "M/d/yyyy HH:mm:ss".
            col.Format = string.Format("{0} {1}", ci.DateTimeFormat.ShortDatePattern, "HH:mm:ss");

            col = grid.Cols[ColIDMeasurements.Type.ToString()];
            col.DataType = typeof(string);
            col.Caption = GetText(HKeycolNameType);
            col.TextAlign = TextAlignEnum.LeftCenter;
            col.TextAlignFixed = TextAlignEnum.CenterCenter;
            col.AllowEditing = false;
            col.Name = ColIDMeasurements.Type.ToString();

            col = grid.Cols[ColIDMeasurements.MeterZero.ToString()];
            col.DataType = typeof(double);
            col.Caption = GetText(HKeycolNameZero);
            col.TextAlign = TextAlignEnum.RightCenter;
            col.TextAlignFixed = TextAlignEnum.CenterCenter;
            col.AllowEditing = false;
            // For item-backed numeric columns, the format and the two-line caption with the unit
            // come from ChangeDecimalsAndUnits, which replaces the caption set just above.
            ChangeDecimalsAndUnits(ITMID_DTZERO, ColIDMeasurements.MeterZero);

            col = grid.Cols[ColIDMeasurements.FlowFactor.ToString()];
            col.DataType = typeof(double);
            col.Caption = GetText(HKeycolNameFlowFactor);
            col.TextAlign = TextAlignEnum.RightCenter;
            col.TextAlignFixed = TextAlignEnum.CenterCenter;
            col.AllowEditing = false;
            ChangeDecimalsAndUnits(ITMID_FLOWFACTOR, ColIDMeasurements.FlowFactor);

            col = grid.Cols[ColIDMeasurements.SetPoint.ToString()];
            col.DataType = typeof(double);
            col.Caption = GetText(HKeycolNameSetPoint);
            col.TextAlign = TextAlignEnum.RightCenter;
            col.TextAlignFixed = TextAlignEnum.CenterCenter;
            col.AllowEditing = true;
            ChangeDecimalsAndUnits(ITMID_BATCH_SETPOINT, ColIDMeasurements.SetPoint);

            col = grid.Cols[ColIDMeasurements.FlowRate.ToString()];
            col.DataType = typeof(double);
            col.Caption = GetText(HKeycolNameFlowRate);
            col.TextAlign = TextAlignEnum.RightCenter;
            col.TextAlignFixed = TextAlignEnum.CenterCenter;
            col.AllowEditing = false;
            ChangeDecimalsAndUnits(ITMID_FLOWRATE, ColIDMeasurements.FlowRate);

            col = grid.Cols[ColIDMeasurements.FlowRatePercentage.ToString()];
            col.DataType = typeof(double);
            col.Caption = GetText(HKeycolNameFlowRatePerc);
            col.TextAlign = TextAlignEnum.RightCenter;
            col.TextAlignFixed = TextAlignEnum.CenterCenter;
            col.AllowEditing = false;
            ChangeDecimalsAndUnits(ITMID_FLOWRATE_PERCENTAGE, ColIDMeasurements.FlowRatePercentage);

            col = grid.Cols[ColIDMeasurements.Value.ToString()];
            col.DataType = typeof(double);
            col.Caption = GetText(HKeycolNameBactchCounter);
            col.TextAlign = TextAlignEnum.RightCenter;
            col.TextAlignFixed = TextAlignEnum.CenterCenter;
            col.AllowEditing = false;
            ChangeDecimalsAndUnits(ITMID_BATCH_COUNTER, ColIDMeasurements.Value);


            col = grid.Cols[ColIDMeasurements.ReferenceValue.ToString()];
            col.DataType = typeof(double);
            col.Caption = GetText(HKeycolNameMeasured);
            col.TextAlign = TextAlignEnum.RightCenter;
            col.TextAlignFixed = TextAlignEnum.CenterCenter;
            col.AllowEditing = false;
            // Reference values use the same batch counter item as the Value column, so both
            // columns show the same decimals and unit.
            ChangeDecimalsAndUnits(ITMID_BATCH_COUNTER, ColIDMeasurements.ReferenceValue);

            col = grid.Cols[ColIDMeasurements.ErrorValue.ToString()];
            col.DataType = typeof(double);
            col.TextAlign = TextAlignEnum.RightCenter;
            col.TextAlignFixed = TextAlignEnum.CenterCenter;
            col.AllowEditing = false;
            // Error decimals are held on Measurements rather than on a transmitter item, and the
            // caption unit is always a fixed percent sign.
            col.Format = GetDecimalsFormat(Measurements.ErrorDecimals);
            col.Caption = string.Format("{0}\r\n[{1}]", GetText(HKeycolNameError), "%");

            col = grid.Cols[ColIDMeasurements.Phase.ToString()];
            col.DataType = typeof(double);
            col.TextAlign = TextAlignEnum.RightCenter;
            col.TextAlignFixed = TextAlignEnum.CenterCenter;
            col.AllowEditing = false;
            ChangeDecimalsAndUnits(ITMID_PHASE_FILTERED, ColIDMeasurements.Phase);

            col = grid.Cols[ColIDMeasurements.PhaseCorrection.ToString()];
            col.DataType = typeof(double);
            col.TextAlign = TextAlignEnum.RightCenter;
            col.TextAlignFixed = TextAlignEnum.CenterCenter;
            col.AllowEditing = false;
            col.Format = GetDecimalsFormat(Measurements.CorrectionDecimals);
            // A dash stands in the unit brackets of the phase correction caption, so its header
            // keeps the same two-line "title / [unit]" layout as the other columns.
            col.Caption = string.Format("{0}\r\n[{1}]", GetText(HKeycolNamePhaseCorrection), "-");

            col = grid.Cols[ColIDMeasurements.Selected.ToString()];
            col.DataType = typeof(bool);
            col.Caption = GetText(HKeycolNameSelected);
            col.TextAlign = TextAlignEnum.CenterCenter;
            col.TextAlignFixed = TextAlignEnum.CenterCenter;
            col.AllowEditing = true;
            // The selection flag stays editable but hidden, so it can be set from code without
            // showing a column.
            col.Visible = false;

            col = grid.Cols[ColIDMeasurements.ErrorIcon.ToString()];
            col.DataType = typeof(System.Drawing.Image);
            col.TextAlign = TextAlignEnum.CenterCenter;
            col.TextAlignFixed = TextAlignEnum.CenterCenter;
            col.AllowEditing = false;
            col.Format = string.Empty;
            col.Caption = " ";

            col = grid.Cols[ColIDMeasurements.Duration.ToString()];
            col.DataType = typeof(double);
            col.TextAlign = TextAlignEnum.RightCenter;
            col.TextAlignFixed = TextAlignEnum.CenterCenter;
            // Duration decimals also come from Measurements, and the caption unit is fixed to
            // seconds.
            col.Format = GetDecimalsFormat(Measurements.DurationDecimals);
            col.Caption = string.Format("{0}\r\n[{1}]", GetText(HKeycolNameDuration), "s");
            col.AllowEditing = false;

            col = grid.Cols[ColIDMeasurements.Note.ToString()];
            col.DataType = typeof(string);
            col.Caption = GetText(HKeycolNameNote);
            col.TextAlign = TextAlignEnum.LeftCenter;
            col.TextAlignFixed = TextAlignEnum.CenterCenter;
            col.AllowEditing = true;

            // set rows to default height
            foreach (Row r in grid.Rows)
            {
                // Row 0 is the header; its 50-pixel height leaves room for the two-line captions
                // built with "\r\n".
                if (r.Index == 0)
                {
                    r.Height = 50; // fixed row
                }
                else
                {
                    r.Height = 20;  // manual setting instead of grid.Rows.DefaultSize;
                }
            }
            return true;
        }


        /// <summary>
        /// Refreshes measurement points. This is used after changing measurement unit or resolution.
        /// </summary>
        private void RefreshAllMeasurementPoints()
        {
            // Formats are re-applied from the items first, so the rows redrawn below use the
            // current decimals and units.
            ChangeDecimalsAndUnits(ITMID_DTZERO, ColIDMeasurements.MeterZero);
            ChangeDecimalsAndUnits(ITMID_FLOWFACTOR, ColIDMeasurements.FlowFactor);
            ChangeDecimalsAndUnits(ITMID_BATCH_SETPOINT, ColIDMeasurements.SetPoint);
            ChangeDecimalsAndUnits(ITMID_FLOWRATE, ColIDMeasurements.FlowRate);
            ChangeDecimalsAndUnits(ITMID_FLOWRATE_PERCENTAGE, ColIDMeasurements.FlowRatePercentage);
            ChangeDecimalsAndUnits(ITMID_BATCH_COUNTER, ColIDMeasurements.Value);
            ChangeDecimalsAndUnits(ITMID_BATCH_COUNTER, ColIDMeasurements.ReferenceValue); ;

            // Every row is passed on, including the header row; RefreshMeasurementPoint does
            // nothing for a row with no measurement or data row behind it.
            foreach (Row r in fgMeasurements.Grid.Rows)
            {
                RefreshMeasurementPoint(r.Index);
            }
            fgMeasurements.Grid.Focus();
        }


        /// <summary>
        /// Refreshes measurement points. This is used after changing measurement unit or resolution.
        /// </summary>
        private void RefreshMeasurementPoints()
        {
            // Only selected rows are redrawn. A call with no argument binds to this overload
            // rather than to the one with an optional parameter, so the decimal handlers below
            // refresh selected rows only.
            foreach (Row r in fgMeasurements.Grid.Rows)
            {
                if (r.Selected)
                {
                    RefreshMeasurementPoint(r.Index);
                }
            }
            fgMeasurements.Grid.Focus();
        }


        /// <summary>
        /// Refreshes measurement point.
        /// </summary>
        private bool RefreshMeasurementPoint(int rowIndex)
        {
            // Gives false when either lookup returns null, otherwise whatever
            // UpdateMeasurementPoint reports for the row.
            bool ret = false;

            IWSD9Measurement mp = GetMeasurementPoint(rowIndex);
            DataRow dr = GetMeasurementPointDataRow(rowIndex);
            if (mp != null && dr != null)
            {
                ret = UpdateMeasurementPoint(mp, dr, true);
            }
            return ret;
        }


        /// <summary>
        /// Refreshes measurement point.
        /// </summary>
        private void RefreshMeasurementPoints(IWSD9Measurement lastMeasPoint = null)
        {
            // Re-binds every measurement to the grid and data table, then puts the cursor row on
            // the given measurement. Because of overload resolution, this version is only reached
            // when an argument is passed, even null.
            Show(Measurements, fgMeasurements.Grid, DataTable);

            Row row = FindMeasurementPoint(lastMeasPoint);
            fgMeasurements.Grid.Row = row.Index;
            fgMeasurements.Grid.Focus();
        }


        /// <summary>
        /// Gets C1Grid Decimals Format.
        /// </summary>
        private string GetDecimalsFormat(int decimals)
        {
            // set for example "0.000" similar as  ci.NumberFormat.NumberDecimalDigits
            string ret = string.Empty;
            // A zero or negative count gives a pattern without a decimal point, so values show no
            // fractional digits.
            if (decimals <= 0)
            {
                ret = "0#";
            }
            else
            {
                // Counts above 8 are capped, so 12 gives "0.00000000"; a count of 3 gives "0.000".
                if (decimals > 8)
                {
                    decimals = 8;
                }
                ret = "0." + new string('0', decimals);
            }
            return ret;
        }


        /// <summary>
        /// Sets the column format and caption from the decimals and unit of the item.
        /// </summary>
        private bool ChangeDecimalsAndUnits(int itemID, ColIDMeasurements column)
        {
            // The item may be null; the overload then returns false and leaves the column's format
            // and caption as they were.
            WSD9Item item = Transmitter.Items.GetItem(itemID);

            string columnTitle = string.Empty;
            // Maps the column to its localized base title. State, Count and any unmapped value
            // keep an empty title, so their caption would show only the unit line.
            switch (column)
            {
                case ColIDMeasurements.ID:
                    columnTitle = GetText(HKeycolNameID);
                    break;
                case ColIDMeasurements.State:
                    columnTitle = string.Empty;
                    break;
                case ColIDMeasurements.DateTime:
                    columnTitle = GetText(HKeycolNameDateTime);
                    break;
                case ColIDMeasurements.Type:
                    columnTitle = GetText(HKeycolNameType);
                    break;
                case ColIDMeasurements.MeterZero:
                    columnTitle = GetText(HKeycolNameZero);
                    break;
                case ColIDMeasurements.FlowFactor:
                    columnTitle = GetText(HKeycolNameFlowFactor);
                    break;
                case ColIDMeasurements.SetPoint:
                    columnTitle = GetText(HKeycolNameSetPoint);
                    break;
                case ColIDMeasurements.FlowRate:
                    columnTitle = GetText(HKeycolNameFlowRate);
                    break;
                case ColIDMeasurements.FlowRatePercentage:
                    columnTitle = GetText(HKeycolNameFlowRatePerc);
                    break;
                case ColIDMeasurements.Value:
                    columnTitle = GetText(HKeycolNameBactchCounter);
                    break;
                case ColIDMeasurements.ReferenceValue:
                    columnTitle = GetText(HKeycolNameMeasured);
                    break;
                case ColIDMeasurements.ErrorValue:
                    columnTitle = GetText(HKeycolNameError);
                    break;
                case ColIDMeasurements.Duration:
                    columnTitle = GetText(HKeycolNameDuration);
                    break;
                case ColIDMeasurements.Note:
                    columnTitle = GetText(HKeycolNameNote);
                    break;
                case ColIDMeasurements.Phase:
                    columnTitle = GetText(HKeycolNamePhase);
                    break;
                case ColIDMeasurements.PhaseCorrection:
                    columnTitle = GetText(HKeycolNamePhaseCorrection);
                    break;
                case ColIDMeasurements.Selected:
                    columnTitle = GetText(HKeycolNameSelected);
                    break;
                case ColIDMeasurements.Count:
                default:
                    break;
            }
            // The column is always taken from fgMeasurements.Grid, whatever grid SetGridFormat was
            // given.
            Column col = fgMeasurements.Grid.Cols[column.ToString()];
            return ChangeDecimalsAndUnits(item, col, columnTitle);
        }


        /// <summary>
        /// Sets the column format and caption from the decimals and unit of the item.
        /// </summary>
        private bool ChangeDecimalsAndUnits(WSD9Item item, Column column, string columnTitle)
        {
            // Returns false for a missing item or column. Otherwise the format follows the item's
            // first variable, so that variable must exist.
            if (item == null || column == null) return false;

            column.Format = GetDecimalsFormat(item.Variables[0].Decimals);

            string caption = string.Empty;

            // The unit text decides whether brackets are added around it in the caption below.
            string unit = item.GetUnitName();

            // fix [x100] in first place   ex: "[x100] [mL]"
            if (unit.Contains("[") && unit.Contains("]"))
            {
                caption = string.Format("{0}\r\n{1}", columnTitle, unit);
            }
            else
            {
                caption = string.Format("{0}\r\n[{1}]", columnTitle, unit);
            }

            // Replaces any caption set before, including the one written in SetGridFormat.
            column.Caption = caption;

            return true;
        }


        // Changes resolution
        private bool ChangeDecimals(int itemID, ColIDMeasurements column, ResolutionEnum resolution)
        {
            // Changes the item's own decimals, so every column that shares the item is affected
            // too; Value and ReferenceValue both use the batch counter item, but only the given
            // column gets its format re-applied here.
            WSD9Item item = Transmitter.Items.GetItem(itemID);
            Column col = fgMeasurements.Grid.Cols[column.ToString()];
            if (item != null)
            {
                // Increment stops at 8 and decrement stops at 0, the same bounds GetDecimalsFormat
                // uses; for example, 8 stays 8 when incremented.
                if (resolution == ResolutionEnum.Incerement)
                {
                    if (item.Variables[0].Decimals < 8)
                    {
                        item.Variables[0].Decimals++;
                    }
                }
                else
                {
                    if (item.Variables[0].Decimals > 0)
                    {
                        item.Variables[0].Decimals--;
                    }
                }
            }
            // Runs even when the item was not found; the column is then left unchanged and false
            // is returned.
            return ChangeDecimalsAndUnits(itemID, column);
        }

        // Decrements decimals of currently selected cell
        private void DecrementDecimals()
        {
            // Only acts when the cursor is on a data row, not on a header row.
            if (fgMeasurements.Grid.Row >= fgMeasurements.Grid.Rows.Fixed)
            {
                // Converts the grid column position into a ColIDMeasurements ordinal by removing
                // the fixed columns, and one more when grouping is active. For example, with one
                // fixed column, a group set and the cursor in column 6, this gives 6 - 1 - 1 = 4.
                int col = fgMeasurements.Grid.Col - fgMeasurements.Grid.Cols.Fixed;
                // try to find offset
                if (!string.IsNullOrEmpty(fgMeasurements.Groups))
                {
                    col--;
                }

                // The cast does not check that the ordinal is a defined member; the switch below
                // simply ignores values it does not list.
                ColIDMeasurements colId = (ColIDMeasurements)System.Enum.ToObject(typeof(ColIDMeasurements), col);

                switch (col)
                {
                    // Each item-backed column lowers the decimals of its item, rewrites the column
                    // format and caption, then redraws the selected rows.
                    case (int)ColIDMeasurements.MeterZero:
                        ChangeDecimals(ITMID_DTZERO, colId, ResolutionEnum.Decrement);
                        RefreshMeasurementPoints();
                        break;

                    case (int)ColIDMeasurements.FlowFactor:
                        ChangeDecimals(ITMID_FLOWFACTOR, colId, ResolutionEnum.Decrement);
                        RefreshMeasurementPoints();
                        break;

                    case (int)ColIDMeasurements.SetPoint:
                        ChangeDecimals(ITMID_BATCH_SETPOINT, colId, ResolutionEnum.Decrement);
                        RefreshMeasurementPoints();
                        break;

                    case (int)ColIDMeasurements.FlowRate:
                        ChangeDecimals(ITMID_FLOWRATE, colId, ResolutionEnum.Decrement);
                        RefreshMeasurementPoints();

                        break;

                    case (int)ColIDMeasurements.FlowRatePercentage:
                        ChangeDecimals(ITMID_FLOWRATE_PERCENTAGE, colId, ResolutionEnum.Decrement);
                        RefreshMeasurementPoints();

                        break;

                    case (int)ColIDMeasurements.Value:
                        ChangeDecimals(ITMID_BATCH_COUNTER, colId, ResolutionEnum.Decrement);
                        RefreshMeasurementPoints();

                        break;

                    case (int)ColIDMeasurements.ReferenceValue:
                        ChangeDecimals(ITMID_BATCH_COUNTER, colId, ResolutionEnum.Decrement);
                        RefreshMeasurementPoints();

                        break;

                    // Error decimals live on Measurements rather than on an item, so the format is
                    // set directly here and stops at zero decimals.
                    case (int)ColIDMeasurements.ErrorValue:
                        Column col9 = fgMeasurements.Grid.Cols[ColIDMeasurements.ErrorValue.ToString()];
                        if (Measurements.ErrorDecimals > 0)
                        {
                            Measurements.ErrorDecimals--;
                        }
                        col9.Format = GetDecimalsFormat(Measurements.ErrorDecimals);
                        RefreshMeasurementPoints();
                        break;

                    case (int)ColIDMeasurements.Duration:
                        // Duration follows the same pattern as the error column, using
                        // Measurements.DurationDecimals with a floor of zero.
                        Column col12 = fgMeasurements.Grid.Cols[ColIDMeasurements.Duration.ToString()];
                        if (Measurements.DurationDecimals > 0)
                        {
                            Measurements.DurationDecimals--;
                        }
                        col12.Format = GetDecimalsFormat(Measurements.DurationDecimals);
                        RefreshMeasurementPoints();
                        break;

                    // Columns without an adjustable resolution, such as ID, Type, Phase or Note,
                    // are left unchanged.
                    default:
                        break;
                }
            }
        }
    }
}
