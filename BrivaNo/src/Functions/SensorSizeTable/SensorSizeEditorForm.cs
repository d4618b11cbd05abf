/*
 * Shows a collection of sensor sizes as an editable grid and writes the edits back into that
 * collection. ShowSensorSizes builds a DataTable with one row per sensor, in the collection's
 * order. Values are converted to their display units, and a hidden column keeps a reference to
 * each sensor object. The grid is bound to that table and formatted. Save walks the collection and
 * reads the table row at the same index, converting values back to base units. The Add, Delete and
 * Units buttons each call Save before changing the collection, because each action then rebuilds
 * the table from the collection. OK saves and closes the dialog.
 */
using BrivaNo.Properties;


using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using C1.Win.C1Input;

using TelsaVan;
using System.Threading;
using SolsaVio;

namespace BrivaNo.Functions.SensorSizeTable
{
    public partial class SensorSizeEditorForm : ChildRibbonForm
    {
        #region HK-Ini-Constants

        /// <summary>
        /// Key for the localized button names passed to HtmlMessageBox; it is read from the
        /// application-wide section, not this form's section.
        /// </summary>
        private const string HSecApplication = "Application";
        private const string HKeybutMsgBoxButtonNames = "butMsgBoxButtonNames";

        /// <summary>
        /// Localizer section that holds every text specific to this form; GetText reads from it.
        /// </summary>
        private const string HSecForm = "SensorSizeEditorForm";
        private const string HKeyformTitle = "formTitle";

        private const string HKeybutAddTTip = "butAddTTip";
        private const string HKeybutEditTTip = "butEditTTip";
        private const string HKeybutDeleteTTip = "butDeleteTTip";
        private const string HKeybutUnitsTTip = "butUnitsTTip";

        private const string HKeybutOK = "butOK";
        private const string HKeybutCancel = "butCancel";

        /// <summary>
        /// Header text keys for the grid columns. Templates for columns with units are passed to
        /// string.Format with the unit name as {0}.
        /// </summary>
        private const string HKeycolNameId = "colNameId";
        private const string HKeycolNameName = "colNameName";
        private const string HKeycolNameFlowFactor = "colNameFlowFactor";
        private const string HKeycolNameMaxFlow = "colNameMaxFlow";
        private const string HKeycolNameDensityAlpha = "colNameDensityAlpha";
        private const string HKeycolNameDensityBeta = "colNameDensityBeta";
        private const string HKeycolNameDriveGain = "colNameDriveGain";
        private const string HKeycolNameDriveDerivate = "colNameDriveDerivate";
        private const string HKeycolNameDriveIntegral = "colNameDriveIntegral";
        private const string HKeycolNameError = "colNameError";
        private const string HKeycolNameZeroStabilityError = "colNameZeroStabilityError";
        private const string HKeycolNameTubes = "colNameTubes";
        private const string HKeycolNameSize = "colNameSize";
        private const string HKeycolNameHammer = "colNameHammer";
        private const string HKeycolNameLastModifiedAt = "colNameLastModifiedAt";

        private const string HKeymsgDeleteWarning = "msgDeleteWarning";
        /// <summary>
        /// Upper bound on the decimal places GetDecimalsFormat puts into a column format.
        /// </summary>
        private const int DEFVAL_MAXDECIMALS = 8;
        #endregion HK-Ini-Constants

        #region Properties

        /// <summary>
        /// Source of all texts; must be set before Load, since SetLanguage and SetGridFormat call
        /// it.
        /// </summary>
        public WSD9Localizer Localizer { get; set; }
        /// <summary>
        /// The collection being edited. Save, EditUnits, Add and Delete change its sensor objects
        /// in place.
        /// </summary>
        public RCSSensorSizes SensorSizes { get; set; }
        /// <summary>
        /// Supplies window position, theme and UI culture; must be non-null when Load and
        /// FormClosed run.
        /// </summary>
        public WSD9Settings Settings { get; set; }

        /// <summary>
        /// Grid data source, replaced on every ShowSensorSizes call. Save relies on its rows being
        /// in the same order as SensorSizes.
        /// </summary>
        DataTable DataTable { get; set; }

        /// <summary>
        /// Member names, via ToString, serve as both the DataTable column names and the grid column
        /// keys. Columns are looked up by name, so the numeric values are not used as grid indices.
        /// </summary>
        private enum ColumnNamesEnum
        {
            Id = 0,
            Name,
            FlowFactor,
            MaxFlow,
            DensityAlpha,
            DensityBeta,
            DriveGain,
            DriveDerivate,
            DriveIntegral,
            Error,
            ZeroStabilityError,
            Tubes,
            Size,
            Hammer,
            LastModifiedAt,
            /// <summary>
            /// Hidden column holding the RCSSensorSize object itself, so a grid row can be mapped
            /// back to its sensor.
            /// </summary>
            SesnorSizeObject,
            /// <summary>
            /// Not a column; EditUnits uses it as the "no unit column chosen" value.
            /// </summary>
            Count
        }

        #endregion Properties

        #region Form

        /// <summary>
        /// Only stores the dependencies; nothing is read from them until Load.
        /// </summary>
        public SensorSizeEditorForm(RCSSensorSizes sensorSizes, WSD9Localizer localizer, WSD9Settings settings)
        {
            InitializeComponent();

            SensorSizes = sensorSizes;
            Localizer = localizer;
            Settings = settings;
        }

        /// <summary>
        /// Order matters here. ChangeTheme sets the thread culture and the localized texts before
        /// ShowSensorSizes builds the grid captions and formats from them.
        /// </summary>
        private void SensorSizeEditorForm_Load(object sender, EventArgs e)
        {
            Settings.LoadWindowPosition(this);
            ChangeTheme();

            ShowSensorSizes();
        }

        /// <summary>
        /// Persists the window position that Load restores through the same Settings object.
        /// </summary>
        private void SensorSizeEditorForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            Settings.SaveWindowPosition(this); 
        }

        #endregion Form

        #region Language

        /// <summary>
        /// Applies localized texts to the title, the toolbar tooltips and the dialog buttons. Grid
        /// captions are set separately in SetGridFormat.
        /// </summary>
        private void SetLanguage()
        {
            this.Text = GetText(HKeyformTitle);

            butAdd.ToolTipText = GetText(HKeybutAddTTip);
            butDelete.ToolTipText = GetText(HKeybutDeleteTTip);
            butEdit.ToolTipText = GetText(HKeybutEditTTip);
            butUnits.ToolTipText = GetText(HKeybutUnitsTTip);

            butOk.Text = GetText(HKeybutOK);
            butCancel.Text = GetText(HKeybutCancel);
        }

        /// <summary>
        /// Looks up a key in this form's own section.
        /// </summary>
        private string GetText(string key)
        {
            return Localizer.GetText(HSecForm, key);
        }

        /// <summary>
        /// Looks up a key in the shared application section.
        /// </summary>
        private string GetTextApp(string key)
        {
            return Localizer.GetText(HSecApplication, key);
        }
        #endregion Language

        #region Misc

        /// <summary>
        /// Sets the culture on the current UI thread, not only on this form, so the change outlasts
        /// the dialog. SetLanguage runs last so texts load after theme and culture are in place.
        /// </summary>
        private void ChangeTheme()
        {
            Settings.SetWindowTheme(this);
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(Settings.UICultureName);   
            SetLanguage();
        }

        /// <summary>
        /// Rebuilds the table from SensorSizes, discarding any grid edits not yet written back by
        /// Save. Callers that change the collection therefore call Save first.
        /// </summary>
        public void ShowSensorSizes()
        {
            DataTable = CreateDataTable();
            // Rows are appended in enumeration order, which is the order Save uses to pair rows
            // with sensors.
            foreach (RCSSensorSize sensorSize in SensorSizes)
            {
                DataRow dataRow = DataTable.NewRow();
                // A null sensor makes UpdateSensorSize return false, and no row is added for it.
                if (UpdateSensorSize(dataRow, sensorSize))
                {
                    DataTable.Rows.Add(dataRow);
                }
                dataRow = null;
            }

            // Binding creates the grid columns from the table's columns, so formatting can only
            // follow the binding.
            fgSensorSizes.DataSource = DataTable;
            SetGridFormat(fgSensorSizes);
            // Passing false enables the buttons according to whether a sensor row is now current.
            ControlButtons(false);
        }

        /// <summary>
        /// Sets the type, caption, alignment, number format and editability of each bound column by
        /// name. Grid null returns at once.
        /// </summary>
        private bool SetGridFormat(C1.Win.C1FlexGrid.C1FlexGrid grid)
        {
            bool rslt = false;

            if (grid == null)
            {
                return rslt;
            }

            // Unit names and decimals for the captions and formats come from the first sensor.
            // EditUnits gives every sensor the same unit and decimals, so the first sensor stands
            // for the whole column.
            RCSSensorSize sensor = SensorSizes.GetSensor(0);
            // A separate culture object is built from the same setting, to read the short date
            // pattern for the LastModifiedAt format.
            System.Globalization.CultureInfo ci_c = new System.Globalization.CultureInfo(Settings.UICultureName);

            grid.AllowEditing = true;
            // The header row is made taller so the longer captions that carry unit names have
            // room.
            grid.Rows[0].Height = 60;

            // The displayed Id is 1-based and read-only; Save assigns Ids from row position and
            // never reads this column.
            C1.Win.C1FlexGrid.Column col = grid.Cols[ColumnNamesEnum.Id.ToString()];
            col.DataType = typeof(int);
            col.Caption = GetText(HKeycolNameId);
            col.TextAlign = C1.Win.C1FlexGrid.TextAlignEnum.RightCenter;
            col.TextAlignFixed = C1.Win.C1FlexGrid.TextAlignEnum.CenterBottom;
            col.AllowEditing = false;

            col = grid.Cols[ColumnNamesEnum.Name.ToString()];
            col.DataType = typeof(string);
            col.Caption = col.Caption = GetText(HKeycolNameName);
            col.TextAlign = C1.Win.C1FlexGrid.TextAlignEnum.LeftCenter;
            col.TextAlignFixed = C1.Win.C1FlexGrid.TextAlignEnum.CenterBottom;
            col.AllowEditing = true;

            col = grid.Cols[ColumnNamesEnum.FlowFactor.ToString()];
            col.DataType = typeof(System.Double);
            // The localized template receives the unit name as {0}, so the header shows the unit
            // the values are displayed in.
            col.Caption = string.Format(GetText(HKeycolNameFlowFactor), sensor.FlowFactor.GetUnitName());
            col.TextAlign = C1.Win.C1FlexGrid.TextAlignEnum.RightCenter;
            col.TextAlignFixed = C1.Win.C1FlexGrid.TextAlignEnum.CenterBottom;
            // Column format depends on the unit's decimals, and it is rebuilt whenever EditUnits
            // changes them.
            col.Format = GetDecimalsFormat(sensor.FlowFactor.Decimals);
            col.AllowEditing = true;

            col = grid.Cols[ColumnNamesEnum.MaxFlow.ToString()];
            col.DataType = typeof(System.Double);
            col.Caption = string.Format(GetText(HKeycolNameMaxFlow), sensor.MaxFlow.GetUnitName());
            col.TextAlign = C1.Win.C1FlexGrid.TextAlignEnum.RightCenter;
            col.TextAlignFixed = C1.Win.C1FlexGrid.TextAlignEnum.CenterBottom;
            col.Format = GetDecimalsFormat(sensor.MaxFlow.Decimals);
            col.AllowEditing = true;

            col = grid.Cols[ColumnNamesEnum.DensityAlpha.ToString()];
            col.DataType = typeof(System.Double);
            col.Caption = string.Format(GetText(HKeycolNameDensityAlpha), sensor.DensityAlpha.GetUnitName());
            col.TextAlign = C1.Win.C1FlexGrid.TextAlignEnum.RightCenter;
            col.TextAlignFixed = C1.Win.C1FlexGrid.TextAlignEnum.CenterBottom;
            col.Format = GetDecimalsFormat(sensor.DensityAlpha.Decimals);
            col.AllowEditing = true;

            col = grid.Cols[ColumnNamesEnum.DensityBeta.ToString()];
            col.DataType = typeof(System.Double);
            col.Caption = string.Format(GetText(HKeycolNameDensityBeta), sensor.DensityBeta.GetUnitName());
            col.TextAlign = C1.Win.C1FlexGrid.TextAlignEnum.RightCenter;
            col.TextAlignFixed = C1.Win.C1FlexGrid.TextAlignEnum.CenterBottom;
            col.Format = GetDecimalsFormat(sensor.DensityBeta.Decimals);
            col.AllowEditing = true;

            col = grid.Cols[ColumnNamesEnum.DriveGain.ToString()];
            col.DataType = typeof(System.Double);
            col.Caption = string.Format(GetText(HKeycolNameDriveGain), sensor.DriveGain.GetUnitName());
            col.TextAlign = C1.Win.C1FlexGrid.TextAlignEnum.RightCenter;
            col.TextAlignFixed = C1.Win.C1FlexGrid.TextAlignEnum.CenterBottom;
            col.Format = GetDecimalsFormat(sensor.DriveGain.Decimals);
            col.AllowEditing = true;

            col = grid.Cols[ColumnNamesEnum.DriveDerivate.ToString()];
            col.DataType = typeof(System.Double);
            col.Caption = string.Format(GetText(HKeycolNameDriveDerivate), sensor.DriveDerivate.GetUnitName());
            col.TextAlign = C1.Win.C1FlexGrid.TextAlignEnum.RightCenter;
            col.TextAlignFixed = C1.Win.C1FlexGrid.TextAlignEnum.CenterBottom;
            col.Format = GetDecimalsFormat(sensor.DriveDerivate.Decimals);
            col.AllowEditing = true;

            col = grid.Cols[ColumnNamesEnum.DriveIntegral.ToString()];
            col.DataType = typeof(System.Double);
            col.Caption = string.Format(GetText(HKeycolNameDriveIntegral), sensor.DriveIntegral.GetUnitName());
            col.TextAlign = C1.Win.C1FlexGrid.TextAlignEnum.RightCenter;
            col.TextAlignFixed = C1.Win.C1FlexGrid.TextAlignEnum.CenterBottom;
            col.Format = GetDecimalsFormat(sensor.DriveIntegral.Decimals);
            col.AllowEditing = true;

            col = grid.Cols[ColumnNamesEnum.Error.ToString()];
            col.DataType = typeof(System.Double);
            col.Caption = string.Format(GetText(HKeycolNameError), sensor.Error.GetUnitName());
            col.TextAlign = C1.Win.C1FlexGrid.TextAlignEnum.RightCenter;
            col.TextAlignFixed = C1.Win.C1FlexGrid.TextAlignEnum.CenterBottom;
            col.Format = GetDecimalsFormat(sensor.Error.Decimals);
            col.AllowEditing = true;

            col = grid.Cols[ColumnNamesEnum.ZeroStabilityError.ToString()];
            col.DataType = typeof(System.Double);
            col.Caption = string.Format(GetText(HKeycolNameZeroStabilityError), sensor.ZeroStabilityError.GetUnitName());
            col.TextAlign = C1.Win.C1FlexGrid.TextAlignEnum.RightCenter;
            col.TextAlignFixed = C1.Win.C1FlexGrid.TextAlignEnum.CenterBottom;
            col.Format = GetDecimalsFormat(sensor.ZeroStabilityError.Decimals);
            col.AllowEditing = true;

            // Tubes is an integer column with no unit and no decimal format.
            col = grid.Cols[ColumnNamesEnum.Tubes.ToString()];
            col.DataType = typeof(int);
            col.Caption = GetText(HKeycolNameTubes);
            col.TextAlign = C1.Win.C1FlexGrid.TextAlignEnum.RightCenter;
            col.TextAlignFixed = C1.Win.C1FlexGrid.TextAlignEnum.CenterBottom;
            col.AllowEditing = true;

            col = grid.Cols[ColumnNamesEnum.Size.ToString()];
            col.DataType = typeof(System.Double);
            col.Caption = string.Format(GetText(HKeycolNameSize), sensor.Size.GetUnitName());
            col.TextAlign = C1.Win.C1FlexGrid.TextAlignEnum.RightCenter;
            col.TextAlignFixed = C1.Win.C1FlexGrid.TextAlignEnum.CenterBottom;
            col.Format = GetDecimalsFormat(sensor.Size.Decimals);
            col.AllowEditing = true;

            // Enum-typed column; Save casts its cell back to HammerModeEnum.
            col = grid.Cols[ColumnNamesEnum.Hammer.ToString()];
            col.DataType = typeof(RCSSensorSize.HammerModeEnum); ;
            col.Caption = GetText(HKeycolNameHammer);
            col.TextAlign = C1.Win.C1FlexGrid.TextAlignEnum.LeftCenter;
            col.TextAlignFixed = C1.Win.C1FlexGrid.TextAlignEnum.CenterBottom;
            col.AllowEditing = true;

            // Stamp set by Save or AddNewSensorSize, shown read-only.
            col = grid.Cols[ColumnNamesEnum.LastModifiedAt.ToString()];
            col.DataType = typeof(System.DateTime);
            col.Caption = GetText(HKeycolNameLastModifiedAt);
            col.TextAlign = C1.Win.C1FlexGrid.TextAlignEnum.LeftCenter;
            col.TextAlignFixed = C1.Win.C1FlexGrid.TextAlignEnum.CenterBottom;
            // The culture's short date pattern is followed by a 24-hour time. For en-US,
            // "M/d/yyyy" becomes "M/d/yyyy HH:mm".
            col.Format = string.Format("{0} HH:mm", ci_c.DateTimeFormat.ShortDatePattern );
            col.AllowEditing = false;

            // Kept in the grid but hidden, so GetCurrentSensorSize can return the row's object.
            col = grid.Cols[ColumnNamesEnum.SesnorSizeObject.ToString()];
            col.DataType = typeof(RCSSensorSize); ;
            col.Caption = string.Empty;
            col.TextAlign = C1.Win.C1FlexGrid.TextAlignEnum.LeftCenter;
            col.TextAlignFixed = C1.Win.C1FlexGrid.TextAlignEnum.CenterBottom; ;
            col.AllowEditing = false;
            col.Visible = false;

            // Sizes every column, from 0 to the last, to fit its contents; the last column is then
            // stretched to fill the remaining width.
            grid.AutoSizeCols(0, grid.Cols.Count - 1, 0);
            grid.ExtendLastCol = true;

            return rslt;
        }

        /// <summary>
        /// Fills one table row from a sensor, converting each unit-bearing value to its display
        /// unit. Returns false, leaving the row untouched, when either argument is null.
        /// </summary>
        private bool UpdateSensorSize(DataRow dataRow, RCSSensorSize sensorSize)
        {
            bool rslt = false;

            if (dataRow == null || sensorSize == null)
            {
                return rslt;
            }

            // Shown 1-based: a sensor with Id 0 appears as 1.
            dataRow[ColumnNamesEnum.Id.ToString()] = sensorSize.Id + 1;
            dataRow[ColumnNamesEnum.Name.ToString()] = sensorSize.Name;
            // ToUnit gives the value in the display unit; Save reverses it with ToBaseUnit using
            // the same value objects.
            dataRow[ColumnNamesEnum.FlowFactor.ToString()] = sensorSize.FlowFactor.ToUnit();
            dataRow[ColumnNamesEnum.MaxFlow.ToString()] = sensorSize.MaxFlow.ToUnit();
            dataRow[ColumnNamesEnum.DensityAlpha.ToString()] = sensorSize.DensityAlpha.ToUnit();
            dataRow[ColumnNamesEnum.DensityBeta.ToString()] = sensorSize.DensityBeta.ToUnit();
            dataRow[ColumnNamesEnum.DriveGain.ToString()] = sensorSize.DriveGain.ToUnit();
            dataRow[ColumnNamesEnum.DriveDerivate.ToString()] = sensorSize.DriveDerivate.ToUnit();
            dataRow[ColumnNamesEnum.DriveIntegral.ToString()] = sensorSize.DriveIntegral.ToUnit();
            dataRow[ColumnNamesEnum.Error.ToString()] = sensorSize.Error.ToUnit();
            dataRow[ColumnNamesEnum.ZeroStabilityError.ToString()] = sensorSize.ZeroStabilityError.ToUnit();
            dataRow[ColumnNamesEnum.Tubes.ToString()] = sensorSize.Tubes;
            dataRow[ColumnNamesEnum.Size.ToString()] = sensorSize.Size.ToUnit();
            dataRow[ColumnNamesEnum.LastModifiedAt.ToString()] = sensorSize.LastModifiedAt;
            dataRow[ColumnNamesEnum.Hammer.ToString()] = sensorSize.Hammer;
            
            // Stores the reference that GetCurrentSensorSize reads back through the hidden column.
            dataRow[ColumnNamesEnum.SesnorSizeObject.ToString()] = sensorSize;

            rslt = true;

            return rslt;
        }

        /// <summary>
        /// Declares one typed column per ColumnNamesEnum member except Count. These types must
        /// match the casts in Save and the DataType set in SetGridFormat.
        /// </summary>
        private DataTable CreateDataTable()
        {
            DataTable rslt = new DataTable();

            // Each column is named by the enum member's text, which every other lookup in the form
            // uses.
            DataColumn col = new DataColumn(ColumnNamesEnum.Id.ToString(), typeof(int));
            rslt.Columns.Add(col);
            col = null;

            col = new DataColumn(ColumnNamesEnum.Name.ToString(), typeof(string));
            rslt.Columns.Add(col);
            col = null;

            col = new DataColumn(ColumnNamesEnum.FlowFactor.ToString(), typeof(System.Double));
            rslt.Columns.Add(col);
            col = null;

            col = new DataColumn(ColumnNamesEnum.MaxFlow.ToString(), typeof(System.Double));
            rslt.Columns.Add(col);
            col = null;

            col = new DataColumn(ColumnNamesEnum.DensityAlpha.ToString(), typeof(System.Double));
            rslt.Columns.Add(col);
            col = null;

            col = new DataColumn(ColumnNamesEnum.DensityBeta.ToString(), typeof(System.Double));
            rslt.Columns.Add(col);
            col = null;

            col = new DataColumn(ColumnNamesEnum.DriveGain.ToString(), typeof(System.Double));
            rslt.Columns.Add(col);
            col = null;

            col = new DataColumn(ColumnNamesEnum.DriveDerivate.ToString(), typeof(System.Double));
            rslt.Columns.Add(col);
            col = null;

            col = new DataColumn(ColumnNamesEnum.DriveIntegral.ToString(), typeof(System.Double));
            rslt.Columns.Add(col);
            col = null;

            col = new DataColumn(ColumnNamesEnum.Error.ToString(), typeof(System.Double));
            rslt.Columns.Add(col);
            col = null;

            col = new DataColumn(ColumnNamesEnum.ZeroStabilityError.ToString(), typeof(System.Double));
            rslt.Columns.Add(col);
            col = null;

            col = new DataColumn(ColumnNamesEnum.Tubes.ToString(), typeof(int));
            rslt.Columns.Add(col);
            col = null;

            col = new DataColumn(ColumnNamesEnum.Size.ToString(), typeof(System.Double));
            rslt.Columns.Add(col);
            col = null;

            // Hammer holds the enum type itself, so Save can cast the cell straight back.
            col = new DataColumn(ColumnNamesEnum.Hammer.ToString(), typeof(RCSSensorSize.HammerModeEnum));
            rslt.Columns.Add(col);
            col = null;

            col = new DataColumn(ColumnNamesEnum.LastModifiedAt.ToString(), typeof(System.DateTime));
            rslt.Columns.Add(col);
            col = null;

            // Object-typed column for the sensor reference; it is never shown or edited.
            col = new DataColumn(ColumnNamesEnum.SesnorSizeObject.ToString(), typeof(RCSSensorSize));
            rslt.Columns.Add(col);
            col = null;

            return rslt;
        }

        /// <summary>
        /// With disableAll true, every toolbar button is turned off. Otherwise Add is always
        /// enabled, and Edit, Delete and Units only when a sensor row is current.
        /// </summary>
        private void ControlButtons(bool disableAll = false)
        {
            if (disableAll)
            {
                butAdd.Enabled = false;
                butEdit.Enabled = false;
                butDelete.Enabled = false;
                butUnits.Enabled = false;

                return;
            }

            // A current sensor exists only when the cursor is on a bound data row; see
            // GetCurrentDataRow.
            bool enabled = (GetCurrentSensorSize() != null);

            butAdd.Enabled = true;
            butEdit.Enabled = enabled;
            butDelete.Enabled = enabled;
            butUnits.Enabled = enabled;

            return;
        }

        /// <summary>
        /// Maps the grid cursor to its sensor through the hidden object column. Returns null when
        /// there is no data row or the cell holds no RCSSensorSize.
        /// </summary>
        private RCSSensorSize GetCurrentSensorSize()
        {
            RCSSensorSize rslt = null;

            DataRow dataRow = GetCurrentDataRow();
            if ( dataRow != null )
            {
                // The "as" cast yields null instead of throwing if the cell holds something else.
                rslt = dataRow[ColumnNamesEnum.SesnorSizeObject.ToString()] as RCSSensorSize;
            }
            
            return rslt;
        }

        /// <summary>
        /// Returns the DataRow behind the grid's cursor row, or null when the cursor is on a header
        /// row, out of range, or on an unbound row.
        /// </summary>
        private DataRow GetCurrentDataRow()
        {
            DataRow rslt = null;

            // The cursor row index includes the fixed header rows, so valid data rows run from
            // Rows.Fixed to Rows.Count - 1.
            int row = fgSensorSizes.Row;
            if (row >= fgSensorSizes.Rows.Fixed && row < fgSensorSizes.Rows.Count)
            {
                C1.Win.C1FlexGrid.Row gridRow = fgSensorSizes.Rows[row];
                if (gridRow != null && gridRow.DataSource != null)
                {
                    // In a grid bound to a DataTable, each data row's DataSource is a DataRowView
                    // wrapping the table row.
                    DataRowView drv = gridRow.DataSource as DataRowView;
                    if (drv == null || drv.Row == null || drv.Row.ItemArray == null || drv.Row.ItemArray.Length == 0)
                    {
                        rslt = null;
                    }
                    else
                    {
                        rslt = drv.Row;
                    }
                }
            }

            return rslt;
        }
        /// <summary>
        /// Builds a .NET numeric format string for a column. Decimals of 0 or less give "0#".
        /// Otherwise the result is "0." followed by one zero per decimal, capped at
        /// DEFVAL_MAXDECIMALS: 3 gives "0.000" and 12 gives "0.00000000".
        /// </summary>
        private string GetDecimalsFormat(int decimals)
        {
            string rslt = string.Empty;

            if (decimals <= 0)
            {
                rslt = "0#";
            }
            else
            {
                // The cap only changes the local copy; the caller's unit settings keep their
                // original decimals.
                if (decimals > DEFVAL_MAXDECIMALS)
                {
                    decimals = DEFVAL_MAXDECIMALS;
                }
                rslt = "0." + new string('0', decimals);
            }

            return rslt;
        }

        /// <summary>
        /// Changes the unit and decimals of the column under the cursor for every sensor, through
        /// UnitEditorForm. Returns true only if the dialog was confirmed and at least one sensor
        /// was updated. The Units button saves first, so grid values are converted to base units
        /// with the old unit before it changes.
        /// </summary>
        private bool EditUnits()
        {
            bool rslt = false;

            // current grid position
            int col = fgSensorSizes.Col;
            // The cursor column must be a real grid column; otherwise nothing happens.
            if (col < fgSensorSizes.Cols.Fixed || col >= fgSensorSizes.Cols.Count)
            {
                return rslt;
            }
  
            C1.Win.C1FlexGrid.Column s = fgSensorSizes.Cols[col];
            if (s == null)
            {
                return rslt;
            }
 
            // Row and column are kept so the cursor can be put back after the grid is rebuilt.
            int row = fgSensorSizes.Row;

            // The selected sensor only provides the current unit settings to the dialog; the
            // change is applied to all sensors.
            RCSSensorSize sensorSize = GetCurrentSensorSize();

            // verify targeted fpvalue
            if (sensorSize == null)
            {
                return rslt;
            }

            // Name, Id, Tubes, Hammer and LastModifiedAt have no unit value, so for them fpValue
            // stays null and the method returns false.
            ColumnNamesEnum colName = ColumnNamesEnum.Count;
            WSD9FPValue fpValue = null;
            if (s.Name.Equals(ColumnNamesEnum.FlowFactor.ToString()))
            {
                colName = ColumnNamesEnum.FlowFactor;
                fpValue = sensorSize.FlowFactor;
            }
            else if (s.Name.Equals(ColumnNamesEnum.MaxFlow.ToString()))
            {
                colName = ColumnNamesEnum.MaxFlow;
                fpValue = sensorSize.MaxFlow;
            }
            else if (s.Name.Equals(ColumnNamesEnum.DensityAlpha.ToString()))
            {
                colName = ColumnNamesEnum.DensityAlpha;
                fpValue = sensorSize.DensityAlpha;
            }
            else if (s.Name.Equals(ColumnNamesEnum.DensityBeta.ToString()))
            {
                colName = ColumnNamesEnum.DensityBeta;
                fpValue = sensorSize.DensityBeta;
            }
            else if (s.Name.Equals(ColumnNamesEnum.DriveGain.ToString()))
            {
                colName = ColumnNamesEnum.DriveGain;
                fpValue = sensorSize.DriveGain;
            }
            else if (s.Name.Equals(ColumnNamesEnum.DriveDerivate.ToString()))
            {
                colName = ColumnNamesEnum.DriveDerivate;
                fpValue = sensorSize.DriveDerivate;
            }
            else if (s.Name.Equals(ColumnNamesEnum.DriveIntegral.ToString()))
            {
                colName = ColumnNamesEnum.DriveIntegral;
                fpValue = sensorSize.DriveIntegral;
            }
            else if (s.Name.Equals(ColumnNamesEnum.Error.ToString()))
            {
                colName = ColumnNamesEnum.Error;
                fpValue = sensorSize.Error;
            }
            else if (s.Name.Equals(ColumnNamesEnum.ZeroStabilityError.ToString()))
            {
                colName = ColumnNamesEnum.ZeroStabilityError;
                fpValue = sensorSize.ZeroStabilityError;
            }
            else if (s.Name.Equals(ColumnNamesEnum.Size.ToString()))
            {
                colName = ColumnNamesEnum.Size;
                fpValue = sensorSize.Size;
            }

            if (fpValue != null)
            {
                // The dialog is given the selected sensor's value object and shows its current
                // unit and decimals.
                UnitEditorForm unitEditor = new UnitEditorForm(Localizer, Settings, fpValue);
                if (unitEditor.ShowDialog(this) == DialogResult.OK)
                {
     
                    // Unit and decimals are read once from the dialog and then copied into each
                    // sensor's matching field.
                    int unit = unitEditor.Value.Unit;
                    int decimals = unitEditor.Value.Decimals;

                    // Every sensor receives the same unit so one column header and one format fit
                    // all rows. An empty collection leaves the result false.
                    foreach (RCSSensorSize curSensorSize in SensorSizes)
                    {
                        switch (colName)
                        {
                            case ColumnNamesEnum.FlowFactor:
                                {
                                    // changed unit, apply to all
                                    curSensorSize.FlowFactor.Unit = unit;
                                    curSensorSize.FlowFactor.Decimals = decimals;
                                    rslt = true;
                                    break;
                                }
                            case ColumnNamesEnum.MaxFlow:
                                {
                                    // changed unit, apply to all
                                    curSensorSize.MaxFlow.Unit = unit;
                                    curSensorSize.MaxFlow.Decimals = decimals;
                                    rslt = true;
                                    break;
                                }
                            case ColumnNamesEnum.DensityAlpha:
                                {
                                    // changed unit, apply to all
                                    curSensorSize.DensityAlpha.Unit = unit;
                                    curSensorSize.DensityAlpha.Decimals = decimals;
                                    rslt = true;
                                    break;
                                }
                            case ColumnNamesEnum.DensityBeta:
                                {
                                    // changed unit, apply to all
                                    curSensorSize.DensityBeta.Unit = unit;
                                    curSensorSize.DensityBeta.Decimals = decimals;
                                    rslt = true;
                                    break;
                                }
                            case ColumnNamesEnum.DriveGain:
                                {
                                    // changed unit, apply to all
                                    curSensorSize.DriveGain.Unit = unit;
                                    curSensorSize.DriveGain.Decimals = decimals;
                                    rslt = true;
                                    break;
                                }
                            case ColumnNamesEnum.DriveDerivate:
                                {
                                    // changed unit, apply to all
                                    curSensorSize.DriveDerivate.Unit = unit;
                                    curSensorSize.DriveDerivate.Decimals = decimals;
                                    rslt = true;
                                    break;
                                }
                            case ColumnNamesEnum.DriveIntegral:
                                {
                                    // changed unit, apply to all
                                    curSensorSize.DriveIntegral.Unit = unit;
                                    curSensorSize.DriveIntegral.Decimals = decimals;
                                    rslt = true;
                                    break;
                                }
                            case ColumnNamesEnum.Error:
                                {
                                    // changed unit, apply to all
                                    curSensorSize.Error.Unit = unit;
                                    curSensorSize.Error.Decimals = decimals;
                                    rslt = true;
                                    break;
                                }

                            case ColumnNamesEnum.ZeroStabilityError:
                                {
                                    // changed unit, apply to all
                                    curSensorSize.ZeroStabilityError.Unit = unit;
                                    curSensorSize.ZeroStabilityError.Decimals = decimals;
                                    rslt = true;
                                    break;
                                }
                           
                            case ColumnNamesEnum.Size:
                                {
                                    // changed unit, apply to all
                                    curSensorSize.Size.Unit = unit;
                                    curSensorSize.Size.Decimals = decimals;
                                    rslt = true;
                                    break;
                                }
                        }

                    }
                }

                // Closed whether or not the user confirmed.
                unitEditor.Close();

                // The rebuild shows every value converted to the new unit, using the new caption
                // and format; it also resets the cursor, so the saved position is restored.
                if (rslt)
                {
                    // reread table and re-set grid
                    ShowSensorSizes();
                    // set prior grid position
                    fgSensorSizes.Row = row;
                    fgSensorSizes.Col = col;
                }
                
            }
            
            return rslt;
        }

        /// <summary>
        /// Appends a sensor with default values and puts the cursor on the last grid row. Always
        /// returns true. With 3 sensors, the new one is named "RCS-4" and gets Id 3, which equals
        /// its 0-based position.
        /// </summary>
        private bool AddNewSensorSize()
        {
            // properties
            string name = string.Format("RCS-{0}", SensorSizes.Count + 1);

            // add sensor data
            RCSSensorSize newSensor = SensorSizes.CreateSensorSize(
                                                            SensorSizes.Count,
                                                            name,
                                                            2,
                                                            0,
                                                            0,
                                                            0,
                                                            0,
                                                            0,
                                                            0,
                                                            0,
                                                            0,
                                                            RCSSensorSize.HammerModeEnum.Off,
                                                            0.001,
                                                            0.00025);
               
            // Marked as new so DeleteSensorSize removes it without asking for confirmation.
            newSensor.LastModifiedAt = DateTime.Now;
            newSensor.NewEntry = true;
            SensorSizes.Add(newSensor);

            // Rebuilding adds the new sensor to the table; unsaved grid edits were already written
            // back by the Save that the Add button calls first.
            ShowSensorSizes();
            // set new cursor position

            fgSensorSizes.Row = fgSensorSizes.Rows.Count - 1;

            return true;
        }

        /// <summary>
        /// Starts in-cell editing on the current cell when its column is editable. The read-only
        /// Id, LastModifiedAt and hidden object columns start no edit. Nothing is saved or rebuilt
        /// here, so the edit stays in the table until the next Save.
        /// </summary>
        private bool EditSensorSize()
        {
            bool rslt = false;

            // current grid position
            int col = fgSensorSizes.Col;
            if (col < fgSensorSizes.Cols.Fixed || col >= fgSensorSizes.Cols.Count)
            {
                return rslt;
            }

            C1.Win.C1FlexGrid.Column s = fgSensorSizes.Cols[col];
            if (s == null)
            {
                return rslt;
            }

            // Editing requires a sensor under the cursor; otherwise nothing happens and false is
            // returned.
            RCSSensorSize sensorSize = GetCurrentSensorSize();
            if (sensorSize != null)
            {
                if (s.Name.Equals(ColumnNamesEnum.Name.ToString()))
                {
                    rslt = true;
                    fgSensorSizes.StartEditing();
                }                
                else if (s.Name.Equals(ColumnNamesEnum.FlowFactor.ToString()))
                {
                    rslt = true;
                    fgSensorSizes.StartEditing();
                }
                else if (s.Name.Equals(ColumnNamesEnum.MaxFlow.ToString()))
                {
                    rslt = true;
                    fgSensorSizes.StartEditing();
                }
                else if (s.Name.Equals(ColumnNamesEnum.DensityAlpha.ToString()))
                {
                    rslt = true;
                    fgSensorSizes.StartEditing();
                }
                else if (s.Name.Equals(ColumnNamesEnum.DensityBeta.ToString()))
                {
                    rslt = true;
                    fgSensorSizes.StartEditing();
                }
                else if (s.Name.Equals(ColumnNamesEnum.DriveGain.ToString()))
                {
                    rslt = true;
                    fgSensorSizes.StartEditing();
                }
                else if (s.Name.Equals(ColumnNamesEnum.DriveDerivate.ToString()))
                {
                    rslt = true;
                    fgSensorSizes.StartEditing();
                }
                else if (s.Name.Equals(ColumnNamesEnum.DriveIntegral.ToString()))
                {
                    rslt = true;
                    fgSensorSizes.StartEditing();
                }
                else if (s.Name.Equals(ColumnNamesEnum.Error.ToString()))
                {
                    rslt = true;
                    fgSensorSizes.StartEditing();
                }
                else if (s.Name.Equals(ColumnNamesEnum.ZeroStabilityError.ToString()))
                {
                    rslt = true;
                    fgSensorSizes.StartEditing();
                }
                else if (s.Name.Equals(ColumnNamesEnum.Tubes.ToString()))
                {
                    rslt = true;
                    fgSensorSizes.StartEditing();
                }
                else if (s.Name.Equals(ColumnNamesEnum.Size.ToString()))
                {
                    fgSensorSizes.StartEditing();
                }
                else if (s.Name.Equals(ColumnNamesEnum.Hammer.ToString()))
                {
                    fgSensorSizes.StartEditing();
                }

            }

            return rslt;
        }

        /// <summary>
        /// Removes the sensor under the cursor. A sensor marked NewEntry is removed at once; any
        /// other needs a Yes answer. The cursor is then moved back to the old row index if that row
        /// still exists.
        /// </summary>
        private bool DeleteSensorSize()
        {
            bool rslt = false;

            RCSSensorSize sensorSize = GetCurrentSensorSize();
            if (sensorSize == null)
            {
                return rslt;
            }

            // sensor to delete
            int row = fgSensorSizes.Row;

            // Sensors created in this session and flagged by AddNewSensorSize are removed without
            // a prompt.
            if (sensorSize.NewEntry == true)
            {
                // Id is used as the collection index. This holds because the Delete button calls
                // Save first, and Save sets each Id to its position.
                SensorSizes.RemoveAt(sensorSize.Id);
                SensorSizes.Reindex();
                ShowSensorSizes();

                rslt = true;
            }
            else
            {
                // yes-no-cancel
                HtmlMessageBox delWarning = new HtmlMessageBox(GetTextApp(HKeybutMsgBoxButtonNames));

                string caption = GetText(HKeyformTitle);
                string msg = string.Format(GetText(HKeymsgDeleteWarning), sensorSize.Name);

                // No and Cancel are handled alike: nothing is deleted and the result stays false.
                DialogResult rslt2 = delWarning.Show(this, msg, caption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation);

                if (rslt2 == DialogResult.Yes)
                {
                    SensorSizes.RemoveAt(sensorSize.Id);
                    SensorSizes.Reindex();
                    ShowSensorSizes();

                    rslt = true;
                }
                // Closed whatever the answer was.
                delWarning.Close();
            }

            // set new position of cursor
            if (rslt && row >= fgSensorSizes.Rows.Fixed && row < fgSensorSizes.Rows.Count)
            {
                fgSensorSizes.Row = row;
            }
            return rslt;
        }

        /// <summary>
        /// Writes the table back into the sensors, pairing the n-th sensor with table row n. Any
        /// exception is shown in a message box and the method returns false. Sensors processed
        /// before the failure keep their new values.
        /// </summary>
        public bool Save()
        {
            bool rslt = false;
            int id = 0;

            // Taken once, so every sensor gets the same timestamp, including ones whose values did
            // not change.
            DateTime modDate = DateTime.Now;

            try
            {

                foreach (RCSSensorSize sensorSize in SensorSizes)
                {
                    // Relies on ShowSensorSizes having added one row per sensor in the same order.
                    // Fewer rows than sensors throws here, and the catch block handles it.
                    DataRow dr = DataTable.Rows[id];

                    // Renumbers Ids to match positions, which DeleteSensorSize depends on when it
                    // calls RemoveAt.
                    sensorSize.Id = id;
                    sensorSize.Name = (string)dr[ColumnNamesEnum.Name.ToString()];

                    // Each cell holds a display-unit value; ToBaseUnit converts it back using the
                    // unit currently set on the value. A cleared cell holds DBNull, and the cast
                    // throws.
                    sensorSize.FlowFactor.ToBaseUnit((double)dr[ColumnNamesEnum.FlowFactor.ToString()]);
                    sensorSize.MaxFlow.ToBaseUnit((double)dr[ColumnNamesEnum.MaxFlow.ToString()]);
                    sensorSize.DensityAlpha.ToBaseUnit((double)dr[ColumnNamesEnum.DensityAlpha.ToString()]);
                    sensorSize.DensityBeta.ToBaseUnit((double)dr[ColumnNamesEnum.DensityBeta.ToString()]);
                    sensorSize.DriveGain.ToBaseUnit((double)dr[ColumnNamesEnum.DriveGain.ToString()]);
                    sensorSize.DriveDerivate.ToBaseUnit((double)dr[ColumnNamesEnum.DriveDerivate.ToString()]);
                    sensorSize.DriveIntegral.ToBaseUnit((double)dr[ColumnNamesEnum.DriveIntegral.ToString()]);
                    sensorSize.Error.ToBaseUnit((double)dr[ColumnNamesEnum.Error.ToString()]);
                    sensorSize.ZeroStabilityError.ToBaseUnit((double)dr[ColumnNamesEnum.ZeroStabilityError.ToString()]);

                    // Tubes has no unit, so the cell is stored as is.
                    sensorSize.Tubes = (int)dr[ColumnNamesEnum.Tubes.ToString()];
                    sensorSize.Size.ToBaseUnit((double)dr[ColumnNamesEnum.Size.ToString()]);

                    sensorSize.Hammer = (RCSSensorSize.HammerModeEnum)dr[ColumnNamesEnum.Hammer.ToString()];
                    // Overwrites LastModifiedAt with the single timestamp taken before the loop.
                    sensorSize.LastModifiedAt = modDate;

                    id++;

                }

                rslt = true;
            }
            catch (Exception ex)
            {
                // The exception message is shown with an OK button and the form's title as
                // caption.
                HtmlMessageBox delWarning = new HtmlMessageBox(GetTextApp(HKeybutMsgBoxButtonNames));
                string caption = GetText(HKeyformTitle);              
                DialogResult rslt2 = delWarning.Show(this, ex.Message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                rslt = false;
            }           
           
            return rslt;
        }
        #endregion Misc

        #region Events

        /// <summary>
        /// Saves first so pending grid edits survive the rebuild in AddNewSensorSize. If Save
        /// fails, nothing is added.
        /// </summary>
        private void butAdd_Click(object sender, EventArgs e)
        {
            if (Save()) AddNewSensorSize();
        }

        /// <summary>
        /// No save is needed, since editing only starts in-cell editing and rebuilds nothing.
        /// </summary>
        private void butEdit_Click(object sender, EventArgs e)
        {
            EditSensorSize();
        }

        /// <summary>
        /// Saving first writes back the grid edits and renumbers the Ids, so
        /// RemoveAt(sensorSize.Id) removes the right entry.
        /// </summary>
        private void butDelete_Click(object sender, EventArgs e)
        {
            if (Save()) DeleteSensorSize();
        }

        /// <summary>
        /// Saving first converts the displayed values with the old unit before EditUnits switches
        /// units and redisplays them.
        /// </summary>
        private void butUnits_Click(object sender, EventArgs e)
        {
            if (Save()) EditUnits();
        }  

        /// <summary>
        /// The dialog closes with OK only when Save succeeds; otherwise it stays open after showing
        /// the error.
        /// </summary>
        private void butOk_Click(object sender, EventArgs e)
        {
            if (Save())
            {
                DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Changes already written into SensorSizes by Save calls from the Add, Delete or Units
        /// buttons stay in the collection; this handler only sets the dialog result.
        /// </summary>
        private void butCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }
        #endregion Events
    }
}
