/*
 * Shows a collection of density offsets in a C1FlexGrid bound to a DataTable, and lets the user
 * add, delete and edit entries and choose the current one. On Load, ShowDensityOffsets applies
 * theme and culture, calls Backup on the collection, builds one table row per offset and binds it.
 * It keeps the offset object itself in a hidden column so any grid row maps straight back to its
 * object. Edits to cells return to the objects through AfterEdit and SaveChanges. OK stores the
 * selected Id as CurrentID and Cancel calls Restore. Every close passes through Save, which can
 * keep the form open. Grid rows and offset Ids are linked by one rule: grid row = Id + number of
 * fixed rows.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using C1.Win.C1Ribbon;
using TelsaVan;
using SolsaVio;

namespace BrivaNo.Functions.Calibrator
{
    public class WSD9FormDensityOffset : ChildRibbonForm
    {
        #region Constructor
        /// <summary>
        /// The grid stays empty here and is filled on Load, because filling it needs the theme, the
        /// culture and the localized captions.
        /// </summary>
        public WSD9FormDensityOffset(WSD9DensityOffsets densities, WSD9Localizer localizer, WSD9Settings settings, IWSD9Transmitter transmitter)
        {
            InitializeComponent();

            Localizer = localizer;
            Settings = settings;
            DensityOffsets = densities;
            Transmitter = transmitter;
            // Counter used for the default names of added entries; starting at 0 makes the first
            // added name end in 1.
            UntitledCount = 0;
        }
        #endregion

        #region Private Enumerations
        /// <summary>
        /// The member order must match the column order built by CreateDataTable. GetDensityOffset
        /// casts DensityOffset to an ItemArray index (5), and SaveChanges casts a grid column back
        /// to this enum, so reordering breaks both.
        /// </summary>
        private enum ColIdDensity { Id, LabName, Value, ModifiedBy, ModifiedAt, DensityOffset };
        #endregion

        #region Private Constants
        private const string HSecApplication = "Application";
        private const string HKeybutMsgBoxButtonNames = "butMsgBoxButtonNames";

        private const string HSecForm = "WSD9FormDensityOffset";
        private const string HKeyFormTitle = "formTitle";
        private const string HKeylblInfo = "lblInfo";
        private const string HKeybutEditTTip = "butEditTTip";
        private const string HKeybutAddTTip = "butAddTTip";
        private const string HKeybutDeleteTTip = "butDeleteTTip";

        private const string HKeycolNameLocation = "colNameLocation";
        private const string HKeycolNameOperator = "colNameOperator";
        private const string HKeycolNameModified = "colNameModified";
        private const string HKeycolNameDensityOffset = "colNameDensityOffset";

        private const string HKeymsgFileChanged = "msgFileChanged";
        private const string HKeytxtLabName = "txtLabName";
        private const string HKeytxtOperatorName = "txtOperatorName";

        private const string HKeybutOK = "butOK";
        private const string HKeybutCancel = "butCancel";

        /// <summary>
        /// Id passed to Transmitter.Items.GetItem to fetch the item that supplies the unit name and
        /// the unit conversion for the Value column.
        /// </summary>
        private const int ITMID_DENSITY = 70;
        #endregion
        
        #region Properties

        public WSD9Localizer Localizer { get; private set; }
        public WSD9Settings Settings { get; private set; }
        public WSD9DensityOffsets DensityOffsets { get; private set; }
        private DataTable DataTable { get; set; }
        public IWSD9Transmitter Transmitter { get; private set; }
        public int UntitledCount { get; set; }
        #endregion

        #region Event Handlers
        private void WSD9FormDensityOffset_Load(object sender, EventArgs e)
        {
            ShowDensityOffsets();
        }

        private void WSD9FormDensityOffset_FormClosed(object sender, FormClosedEventArgs e)
        {
        }

        /// <summary>
        /// Setting DialogResult in the OK and Cancel handlers closes the form and also ends up
        /// here, so the save prompt covers every way out; a false Save cancels the close.
        /// </summary>
        private void WSD9FormDensityOffset_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (Save())
            {
                e.Cancel = false;
            }
            else
            {
                e.Cancel = true;
            }
        }

        private void butEdit_Click(object sender, EventArgs e)
        {
            // Col is -1 when no cell is current; only LabName, Value and ModifiedBy are set to
            // AllowEditing in ShowDensityOffsets, so only those start an editor.
            if (fgDensities.Col > -1 && fgDensities.Cols[fgDensities.Col].AllowEditing)
            {
                fgDensities.StartEditing();
            }
        }

        private void butAdd_Click(object sender, EventArgs e)
        {
            AddNewDensityOffset();
        }

        private void butDelete_Click(object sender, EventArgs e)
        {
            DeleteDensityOffset();
        }

        private void butOK_Click(object sender, EventArgs e)
        {
            // GetDensityOffset returns null for the header row or a row out of range; in that case
            // DialogResult is left unset and the dialog stays open.
            var densityOffset = GetDensityOffset(fgDensities.Row);
            if (densityOffset != null)
            {
                if (DensityOffsets.CurrentID != densityOffset.Id)
                {
                    DensityOffsets.CurrentID = densityOffset.Id;
                }
                DialogResult = DialogResult.OK;
            }
        }

        private void butCancel_Click(object sender, EventArgs e)
        {
            // Restore runs before DialogResult is set, because setting DialogResult starts closing
            // the form and FormClosing then checks DensityOffsets.Changed in Save.
            DensityOffsets.Restore();
            DialogResult = DialogResult.Cancel;
        }
        #endregion

        #region C1FlexGrid Event Handlers
        private void fgDensities_AfterEdit(object sender, RowColEventArgs e)
        {
            // AfterEdit fires once the grid has committed the cell value, so SaveChanges reads the
            // new text from the grid; its success flag is not used here.
            SaveChanges(e);
        }
        #endregion

        #region Private Methods
        private void SetLanguage()
        {
            // Form
            Text = GetText(HKeyFormTitle);

            // Toolbar
            lblInfo.Text = GetText(HKeylblInfo);

            butAdd.ToolTipText = GetText(HKeybutAddTTip);
            butDelete.ToolTipText = GetText(HKeybutDeleteTTip);
            butEdit.ToolTipText = GetText(HKeybutEditTTip);

            // Buttons
            butOK.Text = GetText(HKeybutOK);
            butCancel.Text = GetText(HKeybutCancel);
        }

        private string GetText(string key)
        {
            // Form texts come from the section named after this form; GetTextApp reads the shared
            // Application section instead.
            return Localizer.GetText(HSecForm, key);
        }

        private string GetTextApp(string key)
        {
            return Localizer.GetText(HSecApplication, key);
        }

        private void ChangeTheme()
        {
            Settings.SetWindowTheme(this);
            // The thread culture is set before the captions are set and the grid is bound, so the
            // "G" date format and the numeric display follow Settings.UICultureName.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(Settings.UICultureName);
            SetLanguage();
        }

        private void ShowDensityOffsets()
        {
            ChangeTheme();
            // Backup is taken after the theme is applied and before any grid interaction, so it
            // captures the collection as it was when the dialog opened.
            DensityOffsets.Backup();

            DataTable = CreateDataTable();

            // Show fixed row
            fgDensities.Rows.Count = 1;
            fgDensities.Rows.Fixed = 1;

            // Populate
            var item = Transmitter.Items.GetItem(ITMID_DENSITY).Clone();
            foreach (WSD9DensityOffset o in DensityOffsets)
            {
                DataRow row = DataTable.NewRow();
                UpdateDensityOffset(o, row, item, Transmitter);
                DataTable.Rows.Add(row);
                row = null;
            }
            
            // Binding creates grid columns named after the DataTable columns, and the Cols[name]
            // lookups below depend on those ColIdDensity names.
            fgDensities.DataSource = DataTable;
            
            // ID:
            fgDensities.Cols[ColIdDensity.Id.ToString()].Visible = false;

            // Lab. Name:
            var column = fgDensities.Cols[ColIdDensity.LabName.ToString()];
            column.Caption = GetText(HKeycolNameLocation);
            column.TextAlignFixed = TextAlignEnum.CenterBottom;
            column.AllowEditing = true;

            // Density Offset:
            column = fgDensities.Cols[ColIdDensity.Value.ToString()];
            // The header joins the localized title and the display unit name on two lines; only
            // the unit name of the item is read here.
            column.Caption = string.Format("{0}\n\r{1}", GetText(HKeycolNameDensityOffset), item.GetUnitName());
            column.TextAlignFixed = TextAlignEnum.CenterBottom;
            column.AllowEditing = true;
            // A header height of 38 leaves room for the two-line Value caption.
            fgDensities.Rows[0].Height = 38;

            // Modified By
            column = fgDensities.Cols[ColIdDensity.ModifiedBy.ToString()];
            column.Caption = GetText(HKeycolNameOperator);
            column.TextAlignFixed = TextAlignEnum.CenterBottom;
            column.AllowEditing = true;

            // Modified At
            column = fgDensities.Cols[ColIdDensity.ModifiedAt.ToString()];
            column.Caption = GetText(HKeycolNameModified);
            column.TextAlignFixed = TextAlignEnum.CenterBottom;
            column.Format = "G";
            column.AllowEditing = false;

            // Density Offset
            column = fgDensities.Cols[ColIdDensity.DensityOffset.ToString()];
            column.Caption = string.Empty;
            column.TextAlignFixed = TextAlignEnum.CenterBottom;
            column.AllowEditing = false;
            // The hidden column carries the object reference, so GetDensityOffset needs no search
            // by Id.
            column.Visible = false;

            fgDensities.SelectionMode = SelectionModeEnum.ListBox;
            fgDensities.AutoSizeCols();
            // Selects the row that matches CurrentID. For example, CurrentID 2 with one fixed row
            // gives grid row 3, the third data row. CurrentID -1 lands on header row 0, and
            // ControlButtons then disables Edit and Delete.
            fgDensities.Row = DensityOffsets.CurrentID + fgDensities.Rows.Fixed;
            fgDensities.Select(fgDensities.Row, 1);

            ControlButtons();
        }

        /// <summary>
        /// Copies one offset into a DataRow and returns false, writing nothing, when either of them
        /// is null. The Id is shown 1-based, so Id 0 displays as 1.
        /// </summary>
        private bool UpdateDensityOffset(WSD9DensityOffset densityOffset, DataRow dataRow, WSD9Item density, IWSD9Transmitter transmitter)
        {
            bool success = false;

            if (densityOffset == null || dataRow == null)
            {
                return success;
            }
            
            dataRow[ColIdDensity.Id.ToString()] = densityOffset.Id + 1;
            dataRow[ColIdDensity.LabName.ToString()] = densityOffset.LabName;
            // Value is stored in the base unit, and ToUnit converts the item's BaseValue into the
            // display number put in the row.
            density.BaseValue = densityOffset.Value;
            dataRow[ColIdDensity.Value.ToString()] = transmitter.ToUnit(density, 0);
            dataRow[ColIdDensity.ModifiedBy.ToString()] = densityOffset.ModifiedBy;
            dataRow[ColIdDensity.ModifiedAt.ToString()] = densityOffset.ModifiedAt;
            dataRow[ColIdDensity.DensityOffset.ToString()] = densityOffset;

            success = true;
            return success;
        }

        /// <summary>
        /// Builds the six typed columns in ColIdDensity order; the last column holds
        /// WSD9DensityOffset objects rather than display data.
        /// </summary>
        private DataTable CreateDataTable()
        {
            var dt = new DataTable();
            DataColumn dc = new DataColumn();

            dc.DataType = typeof(Int32);
            dc.ColumnName = ColIdDensity.Id.ToString();
            dt.Columns.Add(dc);

            dc = new DataColumn();
            dc.DataType = typeof(String);
            dc.ColumnName = ColIdDensity.LabName.ToString();
            dt.Columns.Add(dc);

            dc = new DataColumn();
            dc.DataType = typeof(Double);
            dc.ColumnName = ColIdDensity.Value.ToString();
            dt.Columns.Add(dc);

            dc = new DataColumn();
            dc.DataType = typeof(String);
            dc.ColumnName = ColIdDensity.ModifiedBy.ToString();
            dt.Columns.Add(dc);

            dc = new DataColumn();
            dc.DataType = typeof(DateTime);
            dc.ColumnName = ColIdDensity.ModifiedAt.ToString();
            dt.Columns.Add(dc);

            dc = new DataColumn();
            dc.DataType = typeof(WSD9DensityOffset);
            dc.ColumnName = ColIdDensity.DensityOffset.ToString();
            dt.Columns.Add(dc);

            return dt;
        }

        private WSD9DensityOffset GetDensityOffset(int rowId)
        {
            WSD9DensityOffset densityOffset = null;

            var row = GetDensityOffsetDataRow(rowId);
            if (row != null)
            {
                // The index comes from the enum cast, so it only holds while the table column
                // order matches ColIdDensity.
                densityOffset = row.ItemArray[(int)ColIdDensity.DensityOffset] as WSD9DensityOffset;
            }
            
            return densityOffset;
        }

        /// <summary>
        /// Gets the DataRow behind a grid row through its DataRowView. It returns null if the row
        /// is out of range, not bound, or has no items.
        /// </summary>
        private DataRow GetDensityOffsetDataRow(int rowId)
        {
            DataRow row = null;

            var densityOffsetRow = GetDensityOffestRow(rowId);
            if (densityOffsetRow != null && densityOffsetRow.DataSource != null)
            {
                DataRowView rowView = densityOffsetRow.DataSource as DataRowView;
                if (rowView == null ||
                    rowView.Row == null ||
                    rowView.Row.ItemArray == null ||
                    rowView.Row.ItemArray.Length == 0)
                {
                    row = null;
                }
                else
                {
                    row = rowView.Row;
                }
            }

            return row;
        }

        private Row GetDensityOffestRow(int rowId)
        {
            Row row = null;

            // Accepts data rows only. With one fixed row and a Count of 4, the valid ids are 1 to
            // 3.
            if (rowId >= fgDensities.Rows.Fixed && rowId < fgDensities.Rows.Count)
            {
                row = fgDensities.Rows[rowId];
            }

            return row;
        }

        /// <summary>
        /// Add is always available; Edit and Delete need a grid row that maps to an offset.
        /// </summary>
        private void ControlButtons()
        {
            butAdd.Enabled = true;
            var offsetSelected = GetDensityOffset(fgDensities.Row) != null;
            butEdit.Enabled = offsetSelected;
            butDelete.Enabled = offsetSelected;
        }

        private WSD9DensityOffset AddNewDensityOffset()
        {
            WSD9DensityOffset densityOffset = new WSD9DensityOffset(DensityOffsets);
            // The new Id is the Count before adding. With three offsets (Ids 0–2) it becomes 3,
            // and since the row is appended last, it sits at grid row 3 + 1 = 4, as set below.
            densityOffset.Id = DensityOffsets.Count;
            UntitledCount++;
            // The default name is the localized prefix plus the counter. The counter only grows
            // within this form instance, so deleting entries does not make names repeat.
            densityOffset.LabName = string.Format("{0}{1:D}", GetText(HKeytxtLabName), UntitledCount);
            densityOffset.Value = 0.0;
            densityOffset.ModifiedAt = DateTime.Now;
            densityOffset.ModifiedBy = GetText(HKeytxtOperatorName);
            densityOffset.Changed = true;
            DensityOffsets.Add(densityOffset);
            DensityOffsets.CurrentID = densityOffset.Id;

            // A fresh item is fetched so the new row's Value is converted to the same display unit
            // as the rows built at load.
            var item = Transmitter.Items.GetItem(ITMID_DENSITY).Clone();
            DataRow dataRow = DataTable.NewRow();
            UpdateDensityOffset(densityOffset, dataRow, item, Transmitter);
            DataTable.Rows.Add(dataRow);
            dataRow = null;
            fgDensities.Row = densityOffset.Id + fgDensities.Rows.Fixed;

            fgDensities.AutoSizeCols();
            fgDensities.Refresh();
            // Focus goes back to the grid so the user can edit the new row straight away.
            fgDensities.Focus();

            ControlButtons();
            return densityOffset;
        }

        private bool DeleteDensityOffset()
        {
            bool result = false;

            // The DataRow is looked up before the offset is removed and the collection reindexed,
            // while the grid row still maps to it.
            var dataRow = GetDensityOffsetDataRow(fgDensities.Row);

            var densityOffset = GetDensityOffset(fgDensities.Row);
            if (densityOffset != null)
            {
                int currentID = densityOffset.Id;
                DensityOffsets.Remove(densityOffset);
                DensityOffsets.ReIndex();

                if (dataRow != null)
                {
                    DataTable.Rows.Remove(dataRow);
                    result = true;
                }

                // Keeps the selection inside the list. Deleting Id 2 of three leaves a Count of 2,
                // so currentID becomes 1. Deleting the only entry gives -1, which maps to the
                // header row and disables Edit and Delete.
                if (currentID > (DensityOffsets.Count - 1))
                {
                    currentID--;
                }
                DensityOffsets.CurrentID = currentID;

                fgDensities.Row = DensityOffsets.CurrentID + fgDensities.Rows.Fixed;
                fgDensities.AutoSizeCols();
                fgDensities.Refresh();
                fgDensities.Select(fgDensities.Row, 1);

                result = true;
            }

            ControlButtons();
            return result;
        }

        /// <summary>
        /// Returns true when closing may go ahead. If the collection reports changes, the user is
        /// asked: Yes returns the result of DensityOffsets.Save, No discards the changes and
        /// returns true, and Cancel or any other answer returns false.
        /// </summary>
        private bool Save()
        {
            bool success = false;
            if (DensityOffsets.Changed)
            {
                // The message box button captions come from the Application section, not from this
                // form's section.
                HtmlMessageBox mb = new HtmlMessageBox(GetTextApp(HKeybutMsgBoxButtonNames));
                string message = GetText(HKeymsgFileChanged);
                switch (mb.Show(this, message, Application.ProductName, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
                {
                    case System.Windows.Forms.DialogResult.Yes:
                        success = DensityOffsets.Save(string.Empty);
                        break;
                    case DialogResult.No:
                        success = true;
                        break;
                    case DialogResult.Cancel:
                    default:
                        success = false;
                        break;
                }
            }
            else
            {
                success = true;
            }
            return success;
        }

        /// <summary>
        /// Copies one edited cell back into its offset object and stamps ModifiedAt. It returns
        /// false if anything throws.
        /// </summary>
        private bool SaveChanges(RowColEventArgs e)
        {
            bool success = false;
            try
            {
                WSD9DensityOffset densityOffset = GetDensityOffset(e.Row);
                DataRow dataRow = GetDensityOffsetDataRow(e.Row);
                // Turns a grid column into a ColIdDensity by subtracting the fixed columns. With
                // one fixed column, grid column 2 gives 1, which is LabName.
                ColIdDensity col = (ColIdDensity)(e.Col - fgDensities.Cols.Fixed);
                switch (col)
                {
                    case ColIdDensity.LabName:
                        densityOffset.LabName = fgDensities[e.Row, e.Col].ToString().Trim();
                        densityOffset.ModifiedAt = DateTime.Now;
                        // ModifiedAt is written to both the object and the DataRow so the grid
                        // shows the new time at once; the same is done in the other editable
                        // cases.
                        dataRow[ColIdDensity.ModifiedAt.ToString()] = densityOffset.ModifiedAt;
                        break;
                    case ColIdDensity.Value:
                        WSD9Variable variable = Transmitter.Items.GetItem(ITMID_DENSITY).Clone().Variables[0];
                        WSD9Unit unit = Transmitter.Dimensions.GetDimension(variable.Dimension).Units.GetUnit(variable.Unit);
                        // ToBase parses the typed text in the item's display unit and leaves the
                        // base-unit result in variable, so Value is kept in the base unit that
                        // UpdateDensityOffset expects.
                        Transmitter.ToBase(fgDensities[e.Row, e.Col].ToString(), variable, unit);
                        densityOffset.Value = WSD9Utility.lsCDbl(variable.Value);
                        densityOffset.ModifiedAt = DateTime.Now;
                        dataRow[ColIdDensity.ModifiedAt.ToString()] = densityOffset.ModifiedAt;
                        break;
                    case ColIdDensity.ModifiedBy:
                        densityOffset.ModifiedBy = fgDensities[e.Row, e.Col].ToString().Trim();
                        densityOffset.ModifiedAt = DateTime.Now;
                        dataRow[ColIdDensity.ModifiedAt.ToString()] = densityOffset.ModifiedAt;
                        break;
                    // The Id, ModifiedAt and hidden object columns hold no user edits, so no
                    // action is taken.
                    case ColIdDensity.Id:
                        break;
                    case ColIdDensity.ModifiedAt:
                        break;
                    case ColIdDensity.DensityOffset:
                        break;
                }
                success = true;
            }
            catch
            {
                // Any exception is caught and reported as false. This includes a null offset or
                // row when e.Row does not map to data, or a null cell value.
                success = false;
            }

            return success;
        }
        #endregion

        #region Designer
        private System.ComponentModel.IContainer components = null;
        private C1.Win.C1Sizer.C1Sizer sizerMisc;
        private C1.Win.C1InputPanel.C1InputPanel ipanToolbar;
        private C1.Win.C1Input.C1Button butCancel;
        private C1.Win.C1Input.C1Button butOK;
        private C1.Win.C1InputPanel.InputImage imgInfo;
        private C1.Win.C1InputPanel.InputLabel lblInfo;
        private C1.Win.C1InputPanel.InputButton butEdit;
        private C1.Win.C1InputPanel.InputButton butAdd;
        private C1.Win.C1InputPanel.InputButton butDelete;
        private C1.Win.C1FlexGrid.C1FlexGrid fgDensities;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Besides layout, this wires the Load, FormClosing and AfterEdit handlers that the rest of
        /// the class relies on. It also makes butOK the accept button and butCancel the cancel
        /// button, so Enter and Escape go through their Click handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.sizerMisc = new C1.Win.C1Sizer.C1Sizer();
            this.fgDensities = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.ipanToolbar = new C1.Win.C1InputPanel.C1InputPanel();
            this.imgInfo = new C1.Win.C1InputPanel.InputImage();
            this.lblInfo = new C1.Win.C1InputPanel.InputLabel();
            this.butEdit = new C1.Win.C1InputPanel.InputButton();
            this.butAdd = new C1.Win.C1InputPanel.InputButton();
            this.butDelete = new C1.Win.C1InputPanel.InputButton();
            this.butCancel = new C1.Win.C1Input.C1Button();
            this.butOK = new C1.Win.C1Input.C1Button();
            ((System.ComponentModel.ISupportInitialize)(this.sizerMisc)).BeginInit();
            this.sizerMisc.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fgDensities)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ipanToolbar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.butCancel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.butOK)).BeginInit();
            this.SuspendLayout();
            // 
            // sizerMisc
            // 
            this.sizerMisc.Controls.Add(this.fgDensities);
            this.sizerMisc.Controls.Add(this.ipanToolbar);
            this.sizerMisc.Controls.Add(this.butCancel);
            this.sizerMisc.Controls.Add(this.butOK);
            this.sizerMisc.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sizerMisc.GridDefinition = "28.2894736842105:False:False;58.2236842105263:False:False;8.22368421052632:False:True;\t60.4761904761905:False:False;17.8571428571429:False:True;17.8571428571429:False:True;";
            this.sizerMisc.Location = new System.Drawing.Point(0, 0);
            this.sizerMisc.Name = "sizerMisc";
            this.sizerMisc.Size = new System.Drawing.Size(420, 304);
            this.sizerMisc.TabIndex = 3;
            this.sizerMisc.Text = "c1Sizer1";
            // 
            // fgDensities
            // 
            this.fgDensities.ColumnInfo = "10,1,0,0,0,95,Columns:";
            this.fgDensities.Location = new System.Drawing.Point(4, 94);
            this.fgDensities.Name = "fgDensities";
            this.fgDensities.Rows.DefaultSize = 19;
            this.fgDensities.Size = new System.Drawing.Size(412, 177);
            this.fgDensities.TabIndex = 14;
            this.fgDensities.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.fgDensities_AfterEdit);
            // 
            // ipanToolbar
            // 
            this.ipanToolbar.AutoSizeElement = C1.Framework.AutoSizeElement.Both;
            this.ipanToolbar.CapturedElement = null;
            this.ipanToolbar.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.ipanToolbar.Items.Add(this.imgInfo);
            this.ipanToolbar.Items.Add(this.lblInfo);
            this.ipanToolbar.Items.Add(this.butEdit);
            this.ipanToolbar.Items.Add(this.butAdd);
            this.ipanToolbar.Items.Add(this.butDelete);
            this.ipanToolbar.Location = new System.Drawing.Point(4, 4);
            this.ipanToolbar.Name = "ipanToolbar";
            this.ipanToolbar.Size = new System.Drawing.Size(412, 86);
            this.ipanToolbar.TabIndex = 13;
            this.ipanToolbar.VisualStyle = C1.Win.C1InputPanel.VisualStyle.Custom;
            // 
            // imgInfo
            // 
            this.imgInfo.Break = C1.Win.C1InputPanel.BreakType.None;
            this.imgInfo.Image = global::BrivaNo.Properties.Resources.Info_48x48;
            this.imgInfo.Name = "imgInfo";
            // 
            // lblInfo
            // 
            this.lblInfo.Break = C1.Win.C1InputPanel.BreakType.Row;
            this.lblInfo.Height = 48;
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Text = "Select the calibration laboratory and the density offset of water.";
            this.lblInfo.Width = 330;
            // 
            // butEdit
            // 
            this.butEdit.Break = C1.Win.C1InputPanel.BreakType.None;
            this.butEdit.Image = global::BrivaNo.Properties.Resources.EditTableHS;
            this.butEdit.Name = "butEdit";
            this.butEdit.TabStop = false;
            this.butEdit.Click += new System.EventHandler(this.butEdit_Click);
            // 
            // butAdd
            // 
            this.butAdd.Break = C1.Win.C1InputPanel.BreakType.None;
            this.butAdd.Image = global::BrivaNo.Properties.Resources.Add;
            this.butAdd.Name = "butAdd";
            this.butAdd.TabStop = false;
            this.butAdd.Click += new System.EventHandler(this.butAdd_Click);
            // 
            // butDelete
            // 
            this.butDelete.Break = C1.Win.C1InputPanel.BreakType.None;
            this.butDelete.Image = global::BrivaNo.Properties.Resources.Delete;
            this.butDelete.Name = "butDelete";
            this.butDelete.TabStop = false;
            this.butDelete.Click += new System.EventHandler(this.butDelete_Click);
            // 
            // butCancel
            // 
            this.butCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.butCancel.Location = new System.Drawing.Point(341, 275);
            this.butCancel.Name = "butCancel";
            this.butCancel.Size = new System.Drawing.Size(75, 25);
            this.butCancel.TabIndex = 12;
            this.butCancel.Text = "Cancel";
            this.butCancel.UseVisualStyleBackColor = true;
            this.butCancel.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2007Blue;
            this.butCancel.Click += new System.EventHandler(this.butCancel_Click);
            // 
            // butOK
            // 
            this.butOK.Location = new System.Drawing.Point(262, 275);
            this.butOK.Name = "butOK";
            this.butOK.Size = new System.Drawing.Size(75, 25);
            this.butOK.TabIndex = 11;
            this.butOK.Text = "OK";
            this.butOK.UseVisualStyleBackColor = true;
            this.butOK.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2007Blue;
            this.butOK.Click += new System.EventHandler(this.butOK_Click);
            // 
            // WSD9FormDensityOffset
            // 
            this.AcceptButton = this.butOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundColor = System.Drawing.Color.FromArgb(246, 246, 246);
            this.CancelButton = this.butCancel;
            this.ClientSize = new System.Drawing.Size(420, 304);
            this.Controls.Add(this.sizerMisc);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WSD9FormDensityOffset";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "WSD9FormDensityOffset";
            this.VisualStyleHolder = C1.Win.C1Ribbon.VisualStyle.Custom;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.WSD9FormDensityOffset_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.WSD9FormDensityOffset_FormClosed);
            this.Load += new System.EventHandler(this.WSD9FormDensityOffset_Load);
            ((System.ComponentModel.ISupportInitialize)(this.sizerMisc)).EndInit();
            this.sizerMisc.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.fgDensities)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ipanToolbar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.butCancel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.butOK)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
