/*
 * Lets the user generate a new serial number for a project and shows the project's existing serial
 * numbers in a grid. The constructor makes sure the given operator and location exist in the
 * project and selects them. On load the form applies theme and language, restores its window
 * position, and fills the operator and location combos and the grid from the project. Each
 * Generate click asks the project for a number stamped with the current time, location and
 * operator, and it replaces any number generated earlier in the same dialog, both in the project
 * and in the grid's DataTable. The DataTable is the grid's data source, and its column names,
 * taken from ColIDfgSerialNumbersEnum, are how the formatting and lookup code find columns;
 * ShowSerialNumbers disables OK and each generation enables it according to whether Append
 * succeeded.
 */
using System;
using System.Data;
using System.Linq;
using C1.Win.C1InputPanel;
using System.Windows.Forms;
using System.Threading;
using System.Globalization;
using System.Collections.Generic;
using C1.Win.C1FlexGrid;

namespace GalvoRo.SpecialFunctions.TxmTester.SNGLib
{
    public partial class SNGGeneratorForm : TelsaVan.ChildRibbonForm
    {
        /// <summary>
        /// Runs after InitializeComponent so the designer controls exist; with a null project it
        /// only stores the references, and ShowSerialNumbers later returns without filling
        /// anything.
        /// </summary>
        public SNGGeneratorForm(TelsaVan.WSD9Settings settings, TelsaVan.WSD9Localizer localizer,
                                SNGProject project, string operatorName, string locationName)
        {
            //
            // The InitializeComponent() call is required for Windows Forms designer support.
            //
            InitializeComponent();

            Settings = settings;
            Localizer = localizer;
            Project = project;

            if (Project != null)
            {
                // Both names are looked up before anything is added, so a new operator can be tied
                // to the location found or created just below.
                SNGOperator op = Project.Operators.GetOperator(operatorName);
                SNGLocation loc = Project.Locations.GetLocation(locationName);

                // A missing location is created with the given name, and the selection is set only
                // when Add returns an object; SelectedIndex is set from the location's ID rather
                // than from a list position.
                if (loc == null)
                {
                    loc = Project.Locations.Add(locationName, 0);
                    if (loc != null)
                        Project.Locations.SelectedIndex = loc.ID;
                }
                else
                    Project.Locations.SelectedIndex = loc.ID;

                // A missing operator is added with the location chosen above, which is the
                // location ChangeCurrentOperator later reads back to move the location combo.
                if (op == null)
                {
                    op = Project.Operators.Add(operatorName, loc);
                    if (op != null)
                        Project.Operators.SelectedIndex = op.ID;
                }
                else
                    Project.Operators.SelectedIndex = op.ID;
            }
        }

        #region >>> Form Events / Load and Close <<<

        /// <summary>
        /// Order matters: ChangeTheme sets the thread culture and the captions before the grid is
        /// filled, and ShowSerialNumbers binds the combos with FormLoad raised so their
        /// ChangeCommitted handlers don't write back to the project.
        /// </summary>
        void SNGGeneratorForm_Load(object sender, EventArgs e)
        {
            ChangeTheme();

            Settings.LoadWindowPosition(this);

            ShowSerialNumbers();
        }

        void SNGGeneratorForm_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        /// <summary>
        /// Saves the window position restored in SNGGeneratorForm_Load through the same settings
        /// object.
        /// </summary>
        void SNGGeneratorForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            Settings.SaveWindowPosition(this);            
        }

        #endregion

        #region >>> Language <<<

        /// <summary>
        /// Captions come from the form's section of the localizer; the grid column captions are set
        /// separately in SetSerialNumersGridFormat each time the grid is rebuilt.
        /// </summary>
        void SetLanguage()
        {            
            fgSerialNumbers.GroupMessage = GetText(HKeytxtGroupMessage);
            butGenerate.ToolTipText = GetText(HKeybutGenerateTTip);

			// Buttons
			butOK.Text = GetText(HKeybutOK);
            butCancel.Text = GetText(HKeybutCancel);
			
			// Description
            this.Text = GetText(HKeyformTitle);
        }

        /// <summary>
        /// Looks a key up in the form's own section; the two methods below read the Application
        /// section or any named section instead.
        /// </summary>
        string GetText(string key)
        {
            return Localizer.GetText(HSecForm, key);
        }

        string GetTextApp(string key)
        {
            return Localizer.GetText(HSecApplication, key);
        }

        string GetText(string section, string key)
        {
            return Localizer.GetText(section, key);
        }

        #endregion

        #region >>> Theme and Colors <<<

        /// <summary>
        /// The thread culture comes from Settings.UICultureName, while the grid's date pattern
        /// comes from the localizer's active language, so the two can differ.
        /// </summary>
        void ChangeTheme()
        {
            Settings.SetWindowTheme(this);

            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(Settings.UICultureName);

            SetLanguage();
        }

        #endregion

        #region >>> Properties <<<

        public TelsaVan.WSD9Settings Settings { get; set; }
        public TelsaVan.WSD9Localizer Localizer { get; set; }
        public SNGProject Project { get; set; }
        /// <summary>
        /// Built by ShowSerialNumbers and bound as the grid's data source; GenerateNewSerialNumber
        /// adds rows to it and removes rows from it directly.
        /// </summary>
        public DataTable SerialNumbersDataTable { get; set; }
        /// <summary>
        /// Set by the first generation and replaced on each later one; butCancel_Click sets it back
        /// to null.
        /// </summary>
        public SNGSerialNumber NewSerialNumber { get; private set; }        
        /// <summary>
        /// Raised while the combos are bound, so selection changes made by code are ignored by the
        /// ChangeCommitted handlers.
        /// </summary>
        public bool FormLoad { get; set; }

        #endregion

        #region >>> User Interface Events <<<

        void cmbOperators_ChangeCommitted(object sender, EventArgs e)
        {
            if (FormLoad)
                return;

            ChangeCurrentOperator();
        }

        void cmbLocations_ChangeCommitted(object sender, EventArgs e)
        {
            if (FormLoad)
                return;

            ChangeCurrentLocation();
        }

        void butGenerate_Click(object sender, EventArgs e)
        {
            fgSerialNumbers.Grid.Focus();

            GenerateNewSerialNumber();
        }

        void butOK_Click(object sender, EventArgs e)
        {
            // Setting DialogResult closes the modal dialog with OK; the designer also makes this
            // button the AcceptButton.
            DialogResult = DialogResult.OK;
        }

        void butCancel_Click(object sender, EventArgs e)
        {
            NewSerialNumber = null;
            DialogResult = DialogResult.Cancel;
        }

        #endregion

        #region >>> FlexGrid <<<

        /// <summary>
        /// Returns false only when there is no project; otherwise it binds the combos with FormLoad
        /// raised and rebuilds the grid without restoring the previous row.
        /// </summary>
        public bool ShowSerialNumbers()
        {
            bool result = false;

            if (Project == null)
                return result;
            
            FormLoad = true;

            CreateOperatorsList(cmbOperators, Project.Operators);
            CreateLocationsList(cmbLocations, Project.Locations);

            FormLoad = false;

            result = ShowSerialNumbers(Project.SerialNumbers, fgSerialNumbers, false);

            return result;
        }

        /// <summary>
        /// Rebuilds the whole DataTable from the serial numbers on every call and rebinds it, so
        /// any rows added to the old table are dropped. The current row is read before rebinding so
        /// that it can be reselected when remeberCurrentRow is true.
        /// </summary>
        bool ShowSerialNumbers(SNGSerialNumbers serialNumbers, C1FlexGroup.C1FlexGroup fgSerialNumbers, bool remeberCurrentRow)
        {
            C1FlexGrid grid = fgSerialNumbers.Grid;
            int row = grid.Row;
            fgSerialNumbers.Groups = string.Empty;

            SerialNumbersDataTable = CreateSerialNumbersDataTable();

            foreach (SNGSerialNumber serialNumber in serialNumbers)
            {
                AddSerialNumberToDataTable(SerialNumbersDataTable, serialNumber);
            }

            grid.BeginUpdate();
            grid.DataSource = SerialNumbersDataTable;
            SetSerialNumersGridFormat(grid);
            if (remeberCurrentRow)
                SelectGridRow(grid, row);
            grid.EndUpdate();

            grid.AutoSizeCols();
            grid.ExtendLastCol = true;

            grid.SelectionMode = SelectionModeEnum.Row;
            // After binding, the grid's columns carry the DataTable column names, so the ID column
            // is found by its enum name and sorted with the highest ID at the top.
            Column idCol = grid.Cols[ColIDfgSerialNumbersEnum.ID.ToString()];
            if (idCol != null)
                grid.Sort(SortFlags.Descending, idCol.Index);

            // OK stays disabled until GenerateNewSerialNumber enables it.
            butOK.Enabled = false;

            return true;
        }

        /// <summary>
        /// Only scrollable rows, from Rows.Fixed up to Count - 1, are accepted; fixed rows and
        /// out-of-range indexes leave the cursor where it was. With two fixed rows and 10 rows,
        /// indexes 2 to 9 are accepted.
        /// </summary>
        bool SelectGridRow(C1FlexGrid grid, int rowID)
        {
            bool result = false;

            if (grid != null)
                if (rowID >= grid.Rows.Fixed && rowID < grid.Rows.Count)
                {
                    grid.Row = rowID;
                    result = true;
                }

            return result;
        }

        /// <summary>
        /// Looks up each column by its DataTable name and sets its type, localized caption,
        /// alignment and read-only state; it expects every column created by
        /// CreateSerialNumbersDataTable to be present.
        /// </summary>
        bool SetSerialNumersGridFormat(C1FlexGrid grid)
        {
            if (grid == null || grid.DataSource == null)
                return false;

            CultureInfo culture = new CultureInfo(Localizer.Languages.ActiveLanguageID);

            // ID
            Column col = grid.Cols[ColIDfgSerialNumbersEnum.ID.ToString()];
            col.DataType = typeof (int);
            col.Caption = GetText(HKeycolNameID);
            col.TextAlign = TextAlignEnum.RightCenter;
            col.TextAlignFixed = TextAlignEnum.LeftCenter;
            col.AllowEditing = false;
            col.Sort = SortFlags.Descending;

            // Location
            col = grid.Cols[ColIDfgSerialNumbersEnum.Location.ToString()];
            col.DataType = typeof (string);
            col.Caption = GetText(HKeycolNameLocation);
            col.TextAlign = TextAlignEnum.LeftCenter;
            col.TextAlignFixed = TextAlignEnum.LeftCenter;
            col.AllowEditing = false;

            // Operator
            col = grid.Cols[ColIDfgSerialNumbersEnum.Operator.ToString()];
            col.DataType = typeof(string);
            col.Caption = GetText(HKeycolNameOperator);
            col.TextAlign = TextAlignEnum.LeftCenter;
            col.TextAlignFixed = TextAlignEnum.LeftCenter;
            col.AllowEditing = false;

            // CreatedAtDate
            col = grid.Cols[ColIDfgSerialNumbersEnum.CreatedAtDate.ToString()];
            col.DataType = typeof(DateTime);
            col.Caption = GetText(HKeycolNameCreatedAtDate);
            col.TextAlign = TextAlignEnum.LeftCenter;
            col.TextAlignFixed = TextAlignEnum.LeftCenter;
            col.AllowEditing = false;
            col.Format = culture.DateTimeFormat.ShortDatePattern;

            // CreatedAtTime
            col = grid.Cols[ColIDfgSerialNumbersEnum.CreatedAtTime.ToString()];
            col.DataType = typeof (DateTime);
            col.Caption = GetText(HKeycolNameCreatedAtTime);
            col.TextAlign = TextAlignEnum.LeftCenter;
            col.TextAlignFixed = TextAlignEnum.LeftCenter;
            col.AllowEditing = false;
            // Fixed 24-hour pattern; the cell holds the full CreatedAt value, but seconds and date
            // are not shown, so 14:05:33 appears as 14:05.
            col.Format = "HH:mm";
            
            // ComponentSerialNumber
            col = grid.Cols[ColIDfgSerialNumbersEnum.ComponentSerialNumber.ToString()];
            col.DataType = typeof(string);
            col.Caption = GetText(HKeycolNameComponentSerialNumber);
            col.TextAlign = TextAlignEnum.LeftCenter;
            col.TextAlignFixed = TextAlignEnum.LeftCenter;
            col.AllowEditing = false;

            // FileName
            col = grid.Cols[ColIDfgSerialNumbersEnum.FileName.ToString()];
            col.DataType = typeof(string);
            col.Caption = GetText(HKeycolFileName);
            col.TextAlign = TextAlignEnum.LeftCenter;
            col.TextAlignFixed = TextAlignEnum.LeftCenter;
            col.AllowEditing = false;
            // FileName and SerialNumber are hidden; SerialNumber holds the object itself so
            // GetCurrentSerialNumber can map a grid row back to its SNGSerialNumber.
            col.Visible = false;
            
            // SerialNumber
            col = grid.Cols[ColIDfgSerialNumbersEnum.SerialNumber.ToString()];
            col.DataType = typeof(SNGSerialNumber);
            col.Caption = string.Empty;
            col.TextAlign = TextAlignEnum.LeftCenter;
            col.TextAlignFixed = TextAlignEnum.LeftCenter;
            col.AllowEditing = false;
            col.Visible = false;

            return true;
        }

        /// <summary>
        /// Does nothing when either argument is null; the row is filled by UpdateSerialNumber
        /// before it is added to the table.
        /// </summary>
        bool AddSerialNumberToDataTable(DataTable dataTable, SNGSerialNumber serialNumber)
        {
            bool result = false;

            if (dataTable == null || serialNumber == null)
                return result;

            DataRow row = dataTable.NewRow();

            UpdateSerialNumber(serialNumber, row);

            dataTable.Rows.Add(row);

            return result;
        }

        void UpdateSerialNumber(SNGSerialNumber serialNumber, DataRow row)
        {
            // IDDisplay, not ID, goes into the int ID column that the grid sorts on.
            row[ColIDfgSerialNumbersEnum.ID.ToString()] = serialNumber.IDDisplay;

            // A missing location or operator is shown as "?" instead of an empty cell.
            if (serialNumber.Location != null)
                row[ColIDfgSerialNumbersEnum.Location.ToString()] = serialNumber.Location.Value;
            else
                row[ColIDfgSerialNumbersEnum.Location.ToString()] = "?";

            if (serialNumber.Person != null)
                row[ColIDfgSerialNumbersEnum.Operator.ToString()] = serialNumber.Person.Value;
            else
                row[ColIDfgSerialNumbersEnum.Operator.ToString()] = "?";

            // The date column gets only the date part, with the time at midnight, while the time
            // column gets the full timestamp; the grid formats decide what each one shows.
            row[ColIDfgSerialNumbersEnum.CreatedAtDate.ToString()] = serialNumber.CreatedAt.Date;

            row[ColIDfgSerialNumbersEnum.CreatedAtTime.ToString()] = serialNumber.CreatedAt;

            row[ColIDfgSerialNumbersEnum.ComponentSerialNumber.ToString()] = serialNumber.Value;

            row[ColIDfgSerialNumbersEnum.FileName.ToString()] = serialNumber.FileName;

            row[ColIDfgSerialNumbersEnum.SerialNumber.ToString()] = serialNumber;
        }

        /// <summary>
        /// Column names come from ColIDfgSerialNumbersEnum and must match the names that
        /// SetSerialNumersGridFormat, UpdateSerialNumber and the ID sort look up; the column order
        /// follows the enum.
        /// </summary>
        DataTable CreateSerialNumbersDataTable()
        {
            // Table
            DataTable dataTable = new DataTable();

            // Columns         
            DataColumn col = new DataColumn();
            col.DataType = typeof(int);
            col.ColumnName = ColIDfgSerialNumbersEnum.ID.ToString();
            dataTable.Columns.Add(col);

            col = new DataColumn();
            col.DataType = typeof(string);
            col.ColumnName = ColIDfgSerialNumbersEnum.Location.ToString();
            dataTable.Columns.Add(col);

            col = new DataColumn();
            col.DataType = typeof(string);
            col.ColumnName = ColIDfgSerialNumbersEnum.Operator.ToString();
            dataTable.Columns.Add(col);

            col = new DataColumn();
            col.DataType = typeof(DateTime);
            col.ColumnName = ColIDfgSerialNumbersEnum.CreatedAtDate.ToString();
            dataTable.Columns.Add(col);

            col = new DataColumn();
            col.DataType = typeof(DateTime);
            col.ColumnName = ColIDfgSerialNumbersEnum.CreatedAtTime.ToString();
            dataTable.Columns.Add(col);

            col = new DataColumn();
            col.DataType = typeof(string);
            col.ColumnName = ColIDfgSerialNumbersEnum.ComponentSerialNumber.ToString();
            dataTable.Columns.Add(col);

            col = new DataColumn();
            col.DataType = typeof(string);
            col.ColumnName = ColIDfgSerialNumbersEnum.FileName.ToString();
            dataTable.Columns.Add(col);

            col = new DataColumn();
            col.DataType = typeof(SNGSerialNumber);
            col.ColumnName = ColIDfgSerialNumbersEnum.SerialNumber.ToString();
            dataTable.Columns.Add(col);

            return dataTable;
        }

        /// <summary>
        /// The combo is unbound and cleared before binding, so a rebind starts with no selection;
        /// on any exception it is left empty and false is returned. The item to select is found
        /// through operators.SelectedIndex, which this form sets from an operator ID.
        /// </summary>
        bool CreateOperatorsList(InputComboBox comboBox, SNGOperators operators)
        {
            bool result = false;

            try
            {
                comboBox.DataSource = null;
                comboBox.SelectedIndex = -1;

                comboBox.DataSource = operators;
                comboBox.DisplayMember = "Value";
                comboBox.ValueMember = "ID";

                comboBox.SelectedItem = operators.GetOperator(operators.SelectedIndex);

                result = true;
            }
            catch 
            {
                comboBox.DataSource = null;
                comboBox.SelectedIndex = -1;

                result = false;
            }

            return result;
        }

        bool ChangeCurrentOperator()
        {
            bool result = false;

            // A selection that is not an SNGOperator, including no selection, leaves the project
            // unchanged and returns false.
            if (cmbOperators.SelectedItem is SNGOperator)
            {
                SNGOperator op = cmbOperators.SelectedItem as SNGOperator;

                if (op != null)
                {
                    Project.Operators.SelectedIndex = op.ID;

                    // Choosing an operator also moves the location combo to that operator's
                    // location. Project.Locations.SelectedIndex is updated here as well, because
                    // ChangeCommitted does not fire from this code.
                    SNGLocation loc = op.Location;
                    if (loc != null)
                    {
                        cmbLocations.SelectedItem = loc;
                        Project.Locations.SelectedIndex = loc.ID;
                    }
                    
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Unlike CreateOperatorsList, the combo is bound without being cleared first; the item to
        /// select comes from GetCurrentLocation.
        /// </summary>
        bool CreateLocationsList(InputComboBox comboBox, SNGLocations locations)
        {
            bool result = false;

            try
            {
                comboBox.DataSource = locations;
                comboBox.DisplayMember = "Value";
                comboBox.ValueMember = "ID";

                comboBox.SelectedItem = locations.GetCurrentLocation();

                result = true;
            }
            catch
            {
                comboBox.DataSource = null;
                comboBox.SelectedIndex = -1;

                result = false;
            }

            return result;
        }

        /// <summary>
        /// Only updates Project.Locations.SelectedIndex; the operator selection stays as it is.
        /// </summary>
        bool ChangeCurrentLocation()
        {
            bool result = false;

            if (cmbLocations.SelectedItem is SNGLocation)
            {
                SNGLocation loc = cmbLocations.SelectedItem as SNGLocation;

                if (loc != null)
                {
                    Project.Locations.SelectedIndex = loc.ID;
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Each call generates a number from the current time and the project's current location
        /// and operator. Repeated clicks in one dialog don't pile up numbers: the number generated
        /// before is removed from the project and its row is dropped from the DataTable, so the new
        /// number takes its place.
        /// </summary>
        bool GenerateNewSerialNumber()
        {
            bool result = false;

            if (Project == null || Project.SerialNumbers == null)
                return result;

            // The earlier number is removed by its Value, and removal is skipped when the project
            // list is empty.
            if (NewSerialNumber != null && Project.SerialNumbers.Count > 0)
            {
                Project.SerialNumbers.Remove(NewSerialNumber.Value);
            }

            SNGSerialNumber sn = Project.SerialNumbers.GenerateNew(DateTime.Now, Project.Locations.GetCurrentLocation(), Project.Operators.GetCurrentOperator());

            if (sn != null)
            {
                sn.Changed = true;

                if (NewSerialNumber == null)
                    NewSerialNumber = sn;
                else
                {
                    // The number generated before was the last row added to the DataTable, which
                    // is why the last row is the one removed.
                    if (SerialNumbersDataTable.Rows.Count > 0)
                    {
                        SerialNumbersDataTable.Rows.RemoveAt(SerialNumbersDataTable.Rows.Count-1);

                        NewSerialNumber = sn;
                    }
                }

                // Append's result drives the OK button below; the row is added to the DataTable
                // whatever Append returns.
                result = Project.SerialNumbers.Append(sn);
                AddSerialNumberToDataTable(SerialNumbersDataTable, sn);
                
                fgSerialNumbers.Grid.BeginUpdate();

                // Setting the groups to empty and then back makes the grid regroup so that it
                // includes the new row.
                string tmpGroupMode = fgSerialNumbers.Groups;
                fgSerialNumbers.Groups = string.Empty;
                fgSerialNumbers.Groups = tmpGroupMode;

                // Rows are matched by object reference through the hidden SerialNumber column;
                // fixed and unbound rows give null and never match. The matching row becomes the
                // current row and gets the save image in column 1, since Changed was just set.
                foreach (Row row in fgSerialNumbers.Grid.Rows)
                {
                    SNGSerialNumber s = GetCurrentSerialNumber(fgSerialNumbers.Grid, row.Index);
                    if (s == sn)
                    {
                        fgSerialNumbers.Grid.Row = row.Index;
                        
                        if (sn.Changed)
                            fgSerialNumbers.Grid.SetCellImage(row.Index, 1, Properties.Resources.save);
                        else
                            fgSerialNumbers.Grid.SetCellImage(row.Index, 1, null);

                        break;
                    }
                }

                fgSerialNumbers.Grid.EndUpdate();
            }

            butOK.Enabled = result;

            return result;
        }

        /// <summary>
        /// Returns null for fixed rows, for rows not bound to a DataRowView and for rows with no
        /// item data; otherwise it returns the underlying DataRow, not the view.
        /// </summary>
        DataRow GetCurrentDataRow(C1FlexGrid grid, int rowID)
        {
            DataRow result = null;

            if (grid == null || rowID < grid.Rows.Fixed)
                return result;

            Row row = grid.Rows[rowID];
            if (row == null)
                return result;

            if (row.DataSource == null)
                return result;

            DataRowView view = row.DataSource as DataRowView;
            if (view != null && view.Row != null && view.Row.ItemArray != null && view.Row.ItemArray.Length > 0)
            {
                result = view.Row;
            }

            return result;
        }

        /// <summary>
        /// Reads the hidden SerialNumber column and returns null when the row has no DataRow or the
        /// cell doesn't hold an SNGSerialNumber.
        /// </summary>
        SNGSerialNumber GetCurrentSerialNumber(C1FlexGrid grid, int rowID)
        {
            SNGSerialNumber result = null;

            DataRow row = GetCurrentDataRow(fgSerialNumbers.Grid, rowID);

            if (row != null)
            {
                result = row[ColIDfgSerialNumbersEnum.SerialNumber.ToString()] as SNGSerialNumber;
            }

            return result;
        }

        #endregion
    }
}
