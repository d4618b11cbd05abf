/*
 * Builds and fills the grid that lists the calibrator's measurement points. CreateDataTable fixes
 * a column schema named after ColIDfgBatches. SetGridFormat then looks the grid's columns up by
 * those same names, so it expects a grid that already holds them. UpdateMeasurementPoint copies
 * one measurement into a DataRow, converting quantities through Transmitter.ToUnit and blanking
 * cells that do not apply to the measurement's type or state. The refresh methods pair grid rows
 * with their measurement and data row and rerun that update with averaging switched on; the full
 * refresh first reapplies decimals and units to the unit-bearing columns.
 */
using System;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

using TelsaVan;
using WSD9Wizard;

using C1.Win.C1Ribbon;
using C1.Win.C1Command;
using C1.Win.C1Input;
using C1.Win.C1Gauge;

using C1.Win.C1FlexGrid;

using C1.Win.C1InputPanel;

using C1.Win.C1Chart;

using WSD9DMXDisplay;

using C1.Win.C1Sizer;

namespace BrivaNo
{
  public partial class WSD9FormCalibrator : ChildRibbonForm
  {

    //-------------

    private bool IsExpandedRow(Row row)
    {
      // Treats a row as expanded when its tree node's Data, as text, exactly equals one of the IDs
      // in ExpandedRows. The comparison is ordinal and case-sensitive. A row without a node is
      // never expanded.
      bool result = false;

      if (row == null || row.Node == null)
      {
        return false;
      }

      // Linear scan that stops at the first matching ID; an empty ExpandedRows gives false.
      foreach (string rowID in ExpandedRows)
      {
        string dataString = row.Node.Data.ToString();
        if (rowID.Equals(dataString, StringComparison.InvariantCulture))
        {
          result = true;
          break;
        }
      }
      return result;
    }

    /// <summary>
    /// Add order sets each column's position, which matters here. UpdateMeasurementPoint writes
    /// MeterZero by the numeric value of ColIDfgBatches.MeterZero rather than by name. That write
    /// only reaches the intended cell if the enum's value equals MeterZero's position in this list,
    /// which is the fifth column, index 4 from zero.
    /// </summary>
    private DataTable CreateDataTable()
    {
      DataTable dataTable = new DataTable();

      DataColumn dataColumn = new DataColumn();
      dataColumn.DataType = typeof(int);
      dataColumn.ColumnName = ColIDfgBatches.ID.ToString();
      dataTable.Columns.Add(dataColumn);

      dataColumn = new DataColumn();
      // State holds an icon image rather than text; UpdateMeasurementPoint picks the image from
      // the measurement state.
      dataColumn.DataType = typeof(Image);
      dataColumn.ColumnName = ColIDfgBatches.State.ToString();
      dataTable.Columns.Add(dataColumn);

      dataColumn = new DataColumn();
      dataColumn.DataType = typeof(DateTime);
      dataColumn.ColumnName = ColIDfgBatches.DateTime.ToString();
      dataTable.Columns.Add(dataColumn);

      dataColumn = new DataColumn();
      dataColumn.DataType = typeof(string);
      dataColumn.ColumnName = ColIDfgBatches.Type.ToString();
      dataTable.Columns.Add(dataColumn);

      dataColumn = new DataColumn();
      dataColumn.DataType = typeof(double);
      dataColumn.ColumnName = ColIDfgBatches.MeterZero.ToString();
      dataTable.Columns.Add(dataColumn);

      dataColumn = new DataColumn();
      dataColumn.DataType = typeof(double);
      dataColumn.ColumnName = ColIDfgBatches.FlowFactor.ToString();
      dataTable.Columns.Add(dataColumn);

      dataColumn = new DataColumn();
      dataColumn.DataType = typeof(double);
      dataColumn.ColumnName = ColIDfgBatches.SetPoint.ToString();
      dataTable.Columns.Add(dataColumn);

      dataColumn = new DataColumn();
      dataColumn.DataType = typeof(double);
      dataColumn.ColumnName = ColIDfgBatches.FlowRate.ToString();
      dataTable.Columns.Add(dataColumn);

      dataColumn = new DataColumn();
      dataColumn.DataType = typeof(double);
      dataColumn.ColumnName = ColIDfgBatches.FlowRatePercentage.ToString();
      dataTable.Columns.Add(dataColumn);

      dataColumn = new DataColumn();
      dataColumn.DataType = typeof(double);
      dataColumn.ColumnName = ColIDfgBatches.Value.ToString();
      dataTable.Columns.Add(dataColumn);

      dataColumn = new DataColumn();
      dataColumn.DataType = typeof(double);
      dataColumn.ColumnName = ColIDfgBatches.ReferenceValue.ToString();
      dataTable.Columns.Add(dataColumn);

      dataColumn = new DataColumn();
      dataColumn.DataType = typeof(double);
      dataColumn.ColumnName = ColIDfgBatches.ErrorValue.ToString();
      dataTable.Columns.Add(dataColumn);

      // ErrorIcon is an image column filled with an ok or error picture after the limit check in
      // UpdateMeasurementPoint.
      dataColumn = new DataColumn();
      dataColumn.DataType = typeof(Image);
      dataColumn.ColumnName = ColIDfgBatches.ErrorIcon.ToString();
      dataTable.Columns.Add(dataColumn);

      dataColumn = new DataColumn();
      dataColumn.DataType = typeof(double);
      dataColumn.ColumnName = ColIDfgBatches.Duration.ToString();
      dataTable.Columns.Add(dataColumn);

      dataColumn = new DataColumn();
      dataColumn.DataType = typeof(string);
      dataColumn.ColumnName = ColIDfgBatches.Note.ToString();
      dataTable.Columns.Add(dataColumn);

      // GroupName is carried in the table but SetGridFormat hides its grid column.
      dataColumn = new DataColumn();
      dataColumn.DataType = typeof(string);
      dataColumn.ColumnName = ColIDfgBatches.GroupName.ToString();
      dataTable.Columns.Add(dataColumn);

      return dataTable;
    }

    /// <summary>
    /// Writes every cell of the row from the measurement and returns true, or returns false on null
    /// input or on any exception. With showAverage set, it is not read-only: it recomputes FlowRate
    /// and FlowRatePercentage on the measurement itself and sets Changed, before those values are
    /// displayed.
    /// </summary>
    private bool UpdateMeasurementPoint(IWSD9Measurement measPoint, DataRow dataRow, bool showAverage = false)
    {
      bool result = false;

      if (measPoint == null || dataRow == null)
      {
        return result;
      }

      try
      {
        double x = 0.0;


        // Exact GetType comparisons, so an instance of a subclass of these types matches none of
        // these flags.
        bool isZeroCalibration = measPoint.GetType() == typeof(WSD9ZeroCalibration);
        bool isBatchCalibration = measPoint.GetType() == typeof(WSD9BatchCalibration);
        bool isBatchUntilFlow = measPoint.GetType() == typeof(WSD9BatchUntilFlow);
        bool isTurbineCalibration = measPoint.GetType() == typeof(WSD9MasterTurbineCalibration);

        bool isIdle = measPoint.State == MeasurementStateEnum.Idle;

        // The ID column is one-based, so a measurement with Index 0 shows as 1.
        dataRow[ColIDfgBatches.ID.ToString()] = measPoint.Index + 1;

        //------------- state

        string stsString;

        Image imageState;

        // Each state maps to a localized status text and an icon. Finished and Ready share the
        // stop icon. Any state value not listed falls through to the Idle case.
        switch (measPoint.State)
        {
          case MeasurementStateEnum.Executing:
            stsString = GetText(HKeymeasStsExecuting);
            imageState = global::BrivaNo.Properties.Resources.butStart;
            break;
          case MeasurementStateEnum.Suspended:
            stsString = GetText(HKeymeasStsSuspended);
            imageState = global::BrivaNo.Properties.Resources.butPause;
            break;
          case MeasurementStateEnum.Finished:
            stsString = GetText(HKeymeasStsFinished);
            imageState = global::BrivaNo.Properties.Resources.butStop;
            break;
          case MeasurementStateEnum.Ready:
            stsString = GetText(HKeymeasStsReady);
            imageState = global::BrivaNo.Properties.Resources.butStop;
            break;
          case MeasurementStateEnum.Error:
            stsString = GetText(HKeymeasStsError);
            imageState = global::BrivaNo.Properties.Resources.butWarning;
            break;
          case MeasurementStateEnum.AbortedByUser:
            stsString = GetText(HKeymeasStsAbortedByUser);
            imageState = global::BrivaNo.Properties.Resources.Delete;
            break;
          case MeasurementStateEnum.Idle:
          default:
            stsString = GetText(HKeymeasStsIdle);
            imageState = global::BrivaNo.Properties.Resources.newDoc;
            break;
        }

        dataRow[ColIDfgBatches.State.ToString()] = imageState;

        //------------- timestamp
        if (measPoint.DateTime.ToOADate() > -1.0)
        {
          // The timestamp is written only when its OLE Automation date is above -1.0. Otherwise
          // the cell keeps whatever it held before, because it is not cleared.
          dataRow[ColIDfgBatches.DateTime.ToString()] = measPoint.DateTime;
        }

        //------------- type
        if (string.IsNullOrEmpty(measPoint.Title))
        {
          // A null or empty Title falls back to the name derived from the measurement's runtime
          // type.
          dataRow[ColIDfgBatches.Type.ToString()] = GetMeasurementName(measPoint);
        }
        else
        {
          dataRow[ColIDfgBatches.Type.ToString()] = measPoint.Title;
        }

        //------------- zero
        if (isIdle)
        {
          // MeterZero is blank while idle and while a zero calibration is still executing. In
          // every other case it is shown converted with the ITMID_DTZERO item.
          dataRow[(int)ColIDfgBatches.MeterZero] = DBNull.Value;
        }
        else
        if (isZeroCalibration && 
            (measPoint.State == MeasurementStateEnum.Executing))
        {
          dataRow[(int)ColIDfgBatches.MeterZero] = DBNull.Value;
        }
        else
        {
          x = Transmitter.ToUnit(measPoint.MeterZero, ITMID_DTZERO, 0);
          dataRow[ColIDfgBatches.MeterZero.ToString()] = x;
        }

        //------------- flow factor
        if (isIdle || isZeroCalibration)
        {
          // Flow factor has no meaning for idle points or zero calibrations, so the cell is set to
          // DBNull.
          dataRow[ColIDfgBatches.FlowFactor.ToString()] = DBNull.Value;
        }
        else
        {
          x = Transmitter.ToUnit(measPoint.FlowFactor, ITMID_FLOWFACTOR, 0);
          dataRow[ColIDfgBatches.FlowFactor.ToString()] = x;
        }

        //------------- setpoint
        if (isZeroCalibration)
        {
          // Setpoint is blanked only for zero calibrations. Unlike the other measured columns, it
          // is still shown for idle points, so a planned batch displays its target.
          dataRow[ColIDfgBatches.SetPoint.ToString()] = DBNull.Value;
        }
        else
        {
          x = Transmitter.ToUnit(measPoint.SetPoint, ITMID_BATCH_SETPOINT, 0);
          dataRow[ColIDfgBatches.SetPoint.ToString()] = x;
        }

        if (isIdle || isZeroCalibration)
        {
          dataRow[ColIDfgBatches.FlowRate.ToString()] = DBNull.Value;
        }
        else
        {

          // Average flow rate is the counter Value divided by Duration in seconds, stored back on
          // the measurement. For example, a Value of 50 over 20 s gives 2.5 before unit
          // conversion. When the duration is zero or negative, nothing is recomputed and the
          // previous FlowRate is shown.
          if (showAverage)
          {
            double duration = measPoint.Duration.TotalSeconds;
            if (duration > 0.0)
            {
              measPoint.FlowRate = measPoint.Value / duration;
              measPoint.Changed = true;
            }
          }
          x = measPoint.FlowRate;

          dataRow[ColIDfgBatches.FlowRate.ToString()] =
            Transmitter.ToUnit(x, ITMID_FLOWRATE, 0);
        }

        //------------- percentage
        if (isIdle || isZeroCalibration)
        {
          dataRow[ColIDfgBatches.FlowRatePercentage.ToString()] = DBNull.Value;
        }
        else
        {
          if (showAverage)
          {
            Measurements.ItemList.GetElement(ITMID_FLOWRATE_PERCENTAGE, measPoint.Transmitter);
            // Percentage is FlowRate divided by the maximum flow rate from the measurement's
            // parent meter info; for example, 2.5 against a maximum of 10 gives 0.25. The division
            // is skipped when the maximum is not positive, and the old stored value is then shown.
            if (measPoint.Parent.MeterInfo.MaxFlowRate.Value > 0.0)
            {
              measPoint.FlowRatePercentage = measPoint.FlowRate / measPoint.Parent.MeterInfo.MaxFlowRate.Value;
              measPoint.Changed = true;
            }
          }
          x = measPoint.FlowRatePercentage;
          dataRow[ColIDfgBatches.FlowRatePercentage.ToString()] =
            Transmitter.ToUnit(x, ITMID_FLOWRATE_PERCENTAGE, 0);
        }

        //------------- value
        if (isIdle || isZeroCalibration)
        {
          // The raw counter Value is shown in batch-counter units; it is blank for idle points and
          // zero calibrations.
          dataRow[ColIDfgBatches.Value.ToString()] = DBNull.Value;
        }
        else
        {
          x = Transmitter.ToUnit(measPoint.Value, ITMID_BATCH_COUNTER, 0);
          dataRow[ColIDfgBatches.Value.ToString()] = x;
        }

        //------------- ref value
        if (!measPoint.ValueValid || isIdle || isZeroCalibration)
        {
          // The reference value additionally requires ValueValid. It is the measurement's
          // corrected value using the shared BuoyancyFactor, converted with the same counter item
          // as Value, so the two columns are comparable.
          dataRow[ColIDfgBatches.ReferenceValue.ToString()] = DBNull.Value;
        }
        else
        {
          x = Transmitter.ToUnit(measPoint.GetCorrectedValue(Measurements.BuoyancyFactor),
                ITMID_BATCH_COUNTER, 0);
          dataRow[ColIDfgBatches.ReferenceValue.ToString()] = x;
        }

        //------------- error
        if (!measPoint.ValueValid || isIdle || isZeroCalibration)
        {
          dataRow[ColIDfgBatches.ErrorValue.ToString()] = DBNull.Value;
          dataRow[ColIDfgBatches.ErrorIcon.ToString()] = null;
        }
        else
        {
          // ErrorValue is stored as a fraction and shown as a percentage, so 0.0123 displays as
          // 1.23. The limit test further down uses the unscaled fraction, with FlowRate possibly
          // just recomputed above. For example, an error of -0.02 against a limit of 0.015 fails
          // on its absolute value and gets the error icon.
          x = measPoint.ErrorValue * 100.0;
          dataRow[ColIDfgBatches.ErrorValue.ToString()] = x;
          
          double maxError = Measurements.MeterInfo.GetErrorLimit(measPoint.FlowRate);

          //------------- icon -> see if error greater than limit
          if (Math.Abs(measPoint.ErrorValue) > maxError)
          {
            dataRow[ColIDfgBatches.ErrorIcon.ToString()] = global::BrivaNo.Properties.Resources.error;
          }
          else
          {
            dataRow[ColIDfgBatches.ErrorIcon.ToString()] = global::BrivaNo.Properties.Resources.ok;
          }
        }

        //------------- duration
        if (isIdle)
        {
          // Duration is blank only while idle, so zero calibrations still show how long they ran.
          dataRow[ColIDfgBatches.Duration.ToString()] = DBNull.Value;
        }
        else
        {
          x = measPoint.Duration.TotalSeconds;
          dataRow[ColIDfgBatches.Duration.ToString()] = x;
        }
        //------------- note
        dataRow[ColIDfgBatches.Note.ToString()] = measPoint.Note;

        // Note and GroupName are copied in every state, with no blanking.
        dataRow[ColIDfgBatches.GroupName.ToString()] = measPoint.GroupName;

        result = true;
      }
      catch (Exception ex)
      {
        // A failure part-way leaves the cells written before it with their new values; the message
        // is shown to the user and false is returned.
        MessageBox.Show(ex.Message, Application.ProductName);
        result = false;
      }

      return result;
    }

    /// <summary>
    /// Maps the exact runtime type of the measurement to a localized name, or "?" for any other
    /// type. The argument must not be null, since GetType is called on it right away.
    /// </summary>
    private string GetMeasurementName(IWSD9Measurement measurementPoint)
    {
      bool isZeroCalibration = measurementPoint.GetType() == typeof(WSD9ZeroCalibration);
      bool isBatchCalibration = measurementPoint.GetType() == typeof(WSD9BatchCalibration);
      bool isBatchUntilFlow = measurementPoint.GetType() == typeof(WSD9BatchUntilFlow);
      bool isTurbineCalibration = measurementPoint.GetType() == typeof(WSD9MasterTurbineCalibration);

      string str = "?";

      if (isZeroCalibration)
      {
        str = GetText(HKeympNameZeroCal);
      }
      else
      if (isBatchCalibration)
      {
        str = GetText(HKeympNameBatch);
      }
      else
      if (isBatchUntilFlow)
      {
        str = GetText(HKeympNameBatchUntilFlow);
      }
      else
      if (isTurbineCalibration)
      {
        str = GetText(HKeympNameMasterTurbineCalibration);
      }

      return str;
    }

    /// <summary>
    /// Styles each column of a grid bound to the CreateDataTable schema; it returns false only for
    /// a null grid. The grid as a whole allows editing, but per-column settings leave only SetPoint
    /// and Note editable.
    /// </summary>
    private bool SetGridFormat(C1FlexGrid grid)
    {
      if (grid == null)
      {
        return false;
      }

      grid.AllowEditing = true;

      //---------------------------- MeasurementPoints grid

      CultureInfo info = new CultureInfo(Settings.UICultureName);

      //------------- column ID

      Column column = grid.Cols[ColIDfgBatches.ID.ToString()];
      column.DataType = typeof(int);
      column.Caption = GetText(HKeycolNameID);
      column.TextAlign = TextAlignEnum.RightCenter;
      column.TextAlignFixed = TextAlignEnum.CenterBottom;
      column.AllowEditing = false;
      column.AllowDragging = false;

      //------------- column State

      column = grid.Cols[ColIDfgBatches.State.ToString()];
      column.DataType = typeof(Image);
      column.Caption = string.Empty;
      column.TextAlign = TextAlignEnum.CenterCenter;
      column.TextAlignFixed = TextAlignEnum.CenterBottom;
      column.AllowEditing = false;
      column.AllowDragging = false;

      //------------- column timestamp

      column = grid.Cols[ColIDfgBatches.DateTime.ToString()];
      column.DataType = typeof(DateTime);
      column.Caption = GetText(HKeycolNameDateTime);
      column.TextAlign = TextAlignEnum.CenterCenter;
      column.TextAlignFixed = TextAlignEnum.CenterBottom;
      column.AllowEditing = false;

      // The format joins the UI culture's short date pattern with a fixed 24-hour time. A culture
      // whose short date is dd.MM.yyyy yields "dd.MM.yyyy HH:mm:ss".
      column.Format = string.Format("{0} {1}", info.DateTimeFormat.ShortDatePattern, "HH:mm:ss");

      //------------- column type

      column = grid.Cols[ColIDfgBatches.Type.ToString()];
      column.DataType = typeof(string);
      column.Caption = GetText(HKeycolNameType);
      column.TextAlign = TextAlignEnum.LeftCenter;
      column.TextAlignFixed = TextAlignEnum.CenterBottom;
      column.AllowEditing = false;
      column.Name = ColIDfgBatches.Type.ToString();

      //------------- column MeterZero

      column = grid.Cols[ColIDfgBatches.MeterZero.ToString()];
      column.DataType = typeof(double);
      column.Caption = GetText(HKeycolNameZero);
      column.TextAlign = TextAlignEnum.RightCenter;
      column.TextAlignFixed = TextAlignEnum.CenterBottom;
      column.AllowEditing = false;
      // Decimals and units for this column come from ChangeDecimalsAndUnits. It is given the same
      // item id that UpdateMeasurementPoint passes to Transmitter.ToUnit for this column.
      ChangeDecimalsAndUnits(ITMID_DTZERO, ColIDfgBatches.MeterZero);

      //------------- column FlowFactor

      column = grid.Cols[ColIDfgBatches.FlowFactor.ToString()];
      column.DataType = typeof(double);
      column.Caption = GetText(HKeycolNameFlowFactor);
      column.TextAlign = TextAlignEnum.RightCenter;
      column.TextAlignFixed = TextAlignEnum.CenterBottom;
      column.AllowEditing = false;
      ChangeDecimalsAndUnits(ITMID_FLOWFACTOR, ColIDfgBatches.FlowFactor);

      //------------- column SetPoint

      column = grid.Cols[ColIDfgBatches.SetPoint.ToString()];
      column.DataType = typeof(double);
      column.Caption = GetText(HKeycolNameSetPoint);
      column.TextAlign = TextAlignEnum.RightCenter;
      column.TextAlignFixed = TextAlignEnum.CenterBottom;
      column.AllowEditing = true;
      // SetPoint is one of only two editable columns; the other is Note.
      ChangeDecimalsAndUnits(ITMID_BATCH_SETPOINT, ColIDfgBatches.SetPoint);

      //------------- column FlowRate

      column = grid.Cols[ColIDfgBatches.FlowRate.ToString()];
      column.DataType = typeof(double);
      column.Caption = GetText(HKeycolNameFlowRate);
      column.TextAlign = TextAlignEnum.RightCenter;
      column.TextAlignFixed = TextAlignEnum.CenterBottom;
      column.AllowEditing = false;
      ChangeDecimalsAndUnits(ITMID_FLOWRATE, ColIDfgBatches.FlowRate);

      //------------- column Percentage

      column = grid.Cols[ColIDfgBatches.FlowRatePercentage.ToString()];
      column.DataType = typeof(double);
      column.Caption = GetText(HKeycolNameFlowRatePerc);
      column.TextAlign = TextAlignEnum.RightCenter;
      column.TextAlignFixed = TextAlignEnum.CenterBottom;
      column.AllowEditing = false;
      ChangeDecimalsAndUnits(ITMID_FLOWRATE_PERCENTAGE, ColIDfgBatches.FlowRatePercentage);

      //------------- column Value

      column = grid.Cols[ColIDfgBatches.Value.ToString()];
      column.DataType = typeof(double);
      column.Caption = GetText(HKeycolNameBactchCounter);
      column.TextAlign = TextAlignEnum.RightCenter;
      column.TextAlignFixed = TextAlignEnum.CenterBottom;
      column.AllowEditing = false;
      ChangeDecimalsAndUnits(ITMID_BATCH_COUNTER, ColIDfgBatches.Value);

      //------------- column ReferenceValue

      column = grid.Cols[ColIDfgBatches.ReferenceValue.ToString()];
      column.DataType = typeof(double);
      column.Caption = GetText(HKeycolNameMeasured);
      column.TextAlign = TextAlignEnum.RightCenter;
      column.TextAlignFixed = TextAlignEnum.CenterBottom;
      column.AllowEditing = false;
      // ReferenceValue shares the batch-counter item with Value, matching the conversion used when
      // the row is filled.
      ChangeDecimalsAndUnits(ITMID_BATCH_COUNTER, ColIDfgBatches.ReferenceValue);

      //------------- column Error

      column = grid.Cols[ColIDfgBatches.ErrorValue.ToString()];
      column.DataType = typeof(double);
      column.TextAlign = TextAlignEnum.RightCenter;
      column.TextAlignFixed = TextAlignEnum.CenterBottom;
      column.AllowEditing = false;
      // The error column is not unit-based, so its format comes from a decimal count rather than
      // from ChangeDecimalsAndUnits. The caption puts the percent sign on a second line.
      column.Format = GetDecimalsFormat(Measurements.ErrorDecimals);

      column.Caption = string.Format("{0}\r\n[{1}]", GetText(HKeycolNameError), "%");

      //------------- column Icon

      column = grid.Cols[ColIDfgBatches.ErrorIcon.ToString()];
      column.DataType = typeof(Image);
      column.TextAlign = TextAlignEnum.CenterCenter;
      column.TextAlignFixed = TextAlignEnum.CenterBottom;
      column.AllowEditing = false;
      column.Format = string.Empty;
      column.Caption = string.Empty;

      //------------- column Duration

      column = grid.Cols[ColIDfgBatches.Duration.ToString()];
      column.DataType = typeof(double);
      column.TextAlign = TextAlignEnum.RightCenter;
      column.TextAlignFixed = TextAlignEnum.CenterBottom;
      // Duration uses its own decimal count and a fixed seconds caption, again split over two
      // lines.
      column.Format = GetDecimalsFormat(Measurements.DurationDecimals);

      column.Caption = string.Format("{0}\r\n[{1}]", GetText(HKeycolNameDuration), "s");
      column.AllowEditing = false;

      //------------- column Note

      column = grid.Cols[ColIDfgBatches.Note.ToString()];
      column.DataType = typeof(string);
      column.Caption = GetText(HKeycolNameNote);
      column.TextAlign = TextAlignEnum.LeftCenter;
      column.TextAlignFixed = TextAlignEnum.CenterBottom;
      column.AllowEditing = true;

      //------------- column GroupName

      column = grid.Cols[ColIDfgBatches.GroupName.ToString()];
      column.DataType = typeof(string);
      // The caption is just the enum name, because the column is hidden.
      column.Caption = ColIDfgBatches.GroupName.ToString();
      column.TextAlign = TextAlignEnum.LeftCenter;
      column.TextAlignFixed = TextAlignEnum.CenterCenter;
      column.AllowEditing = false;
      column.Visible = false;

      //------------- customize rows

      foreach (Row row in grid.Rows)
      {
        // Row 0 holds the captions and gets 50 pixels so the two-line Error and Duration headings
        // fit; every data row gets 20.
        if (row.Index == 0)
        {
          row.Height = 50;
        }
        else
        {
          row.Height = 20;
        }
      }

      return true;
    }

    private void RefreshAllMeasurementPoints()
    {
      {
        // Reapplies formats for the seven unit-bearing columns only. Error and Duration keep the
        // formats SetGridFormat gave them.
        ChangeDecimalsAndUnits(ITMID_DTZERO, ColIDfgBatches.MeterZero);

        ChangeDecimalsAndUnits(ITMID_FLOWFACTOR, ColIDfgBatches.FlowFactor);

        ChangeDecimalsAndUnits(ITMID_BATCH_SETPOINT, ColIDfgBatches.SetPoint);

        ChangeDecimalsAndUnits(ITMID_FLOWRATE, ColIDfgBatches.FlowRate);

        ChangeDecimalsAndUnits(ITMID_FLOWRATE_PERCENTAGE, ColIDfgBatches.FlowRatePercentage);

        ChangeDecimalsAndUnits(ITMID_BATCH_COUNTER, ColIDfgBatches.Value);

        ChangeDecimalsAndUnits(ITMID_BATCH_COUNTER, ColIDfgBatches.ReferenceValue);

        // Visits every grid row, the caption row included. RefreshMeasurementPoint skips any row
        // for which either lookup yields null.
        foreach (Row row in fgMeasurements.Grid.Rows)
        {
          RefreshMeasurementPoint(row.Index);
        }
      }

      fgMeasurements.Grid.Focus();
    }

    private void RefreshMeasurementPoints()
    {
      // Only selected rows are refreshed, and column formats are left as they are.
      foreach (Row row in fgMeasurements.Grid.Rows)
      {
        if (row.Selected)
        {
          RefreshMeasurementPoint(row.Index);
        }
      }

      fgMeasurements.Grid.Focus();
    }

    private bool RefreshMeasurementPoint(int rowIndex)
    {
      bool result = false;
      // Both lookups use the same grid row index. The update runs only when both succeed, and it
      // always runs with averaging on, which can modify the measurement.
      IWSD9Measurement measPoint = GetMeasurementPoint(rowIndex);
      DataRow dataRow = GetMeasurementPointDataRow(rowIndex);
      if (measPoint != null && dataRow != null)
      {
        result = UpdateMeasurementPoint(measPoint, dataRow, true);
      }
      return result;
    }

    /// <summary>
    /// A call with no arguments binds to the parameterless overload above. Reaching this rebuild
    /// requires passing an argument, even null. It redraws the grid and table from Measurements,
    /// then selects the row found for the given point.
    /// </summary>
    private void RefreshMeasurementPoints(IWSD9Measurement lastMeasPoint = null)
    {
      if (Show(Measurements, fgMeasurements.Grid, this.DataTable))
      {
        Row rowToSelect = FindMeasurementPoint(lastMeasPoint);

        fgMeasurements.Grid.Row = rowToSelect.Index;
      }

      fgMeasurements.Grid.Focus();
    }

    /// <summary>
    /// Builds a numeric format string from a decimal count. Zero or negative gives "0#", with no
    /// decimal places. Counts of 1 to 8 give "0." followed by that many zeros, so 3 gives "0.000".
    /// Anything above 8 is clamped to 8 zeros.
    /// </summary>
    private string GetDecimalsFormat(int decimals)
    {
      string result = string.Empty;
      if (decimals <= 0)
      {
        result = "0#";
      }
      else
      {
        if (decimals > 8)
        {
          decimals = 8;
        }
        result = "0." + new string('0', decimals);
      }
      return result;
    }
  }
}
