/*
 * Shows one calibration measurement point for editing, or a template for a new one, and writes the
 * user's input back into the measurement list. On Load, the window theme and thread culture are
 * applied first. Then the captions are localized and the fields are filled from the point, with
 * the stored set point converted into the display unit of the batch set point item. On OK, Save
 * converts the set point back and either updates the given point or creates a point of the chosen
 * type and adds or inserts it. The caller then reads BuoyancyFactor, AddMode and LastIndex, while
 * Cancel leaves the point and the list untouched.
 */
using System;
using System.Windows.Forms;
using TelsaVan;

namespace BrivaNo
{
    /// <summary>
    /// Dialog that edits one measurement point of a calibration (type, set point, group, note,
    /// flow factor calibration) and the calibration's buoyancy factor, or adds a new point, at
    /// the end or after the given point.
    /// </summary>
    public class WSD9FormEditMeasurement : TelsaVan.ChildRibbonForm
    {
        #region Types

        /// <summary>
        /// Edit writes into the given point. AddNew creates a new point of the type chosen in the
        /// dialog, and only this mode enables the type and add mode lists.
        /// </summary>
        public enum ModeEnum
        {
            Edit,
            AddNew
        }

        /// <summary>
        /// Stored in the calibration file as its number; Load accepts AddToEnd to InsertAfterIndex.
        /// </summary>
        public enum AddModeEnum
        {
            /// <summary>
            /// The numeric values must match the order of the add mode list items, because the list
            /// index and this enum are cast into each other.
            /// </summary>
            AddToEnd,
            InsertAfterIndex
        }

        #endregion

        #region Constants

        /// <summary>
        /// Section name passed with every key to the localizer; the HKey constants below are keys
        /// within it.
        /// </summary>
        private const string HSecForm = "WSD9FormEditMeasurement";
        private const string HKeyformTitleEdit = "formTitleEdit";
        private const string HKeyformTitleNew = "formTitleNew";
        private const string HKeylblType = "lblType";
        private const string HKeylblSetPoint = "lblSetPoint";
        private const string HKeylblGroupName = "lblGroupName";
        private const string HKeylblNote = "lblNote";
        private const string HKeychkFlowFactorCalibration = "chkFlowFactorCalibration";
        private const string HKeylblBuoyancyFactor = "lblBuoyancyFactor";
        private const string HKeylblAddMode = "lblAddMode";
        private const string HKeyaddModeAddToEnd = "addModeAddToEnd";
        private const string HKeyaddModeInsertAfterIndex = "addModeInsertAfterIndex";
        private const string HKeybutOK = "butOK";
        private const string HKeybutCancel = "butCancel";
        private const string HKeympNameZeroCal = "mpNameZeroCal";
        private const string HKeympNameBatchCal = "mpNameBatchCal";
        private const string HKeympNameBatchUntilFlow = "mpNameBatchUntilFlow";
        private const string HKeympNameMasterTurbineCalibration = "mpNameMasterTurbineCalibration";

        /// <summary>
        /// Item whose unit is used both to show the set point and, in ToBaseUnit, to convert it
        /// back.
        /// </summary>
        private const int ItemIdBatchSetPoint = 93;

        /// <summary>
        /// Point types in the order of the type list.
        /// </summary>
        private static readonly Type[] PointTypes = { typeof(WSD9ZeroCalibration), typeof(WSD9BatchCalibration), typeof(WSD9BatchUntilFlow), typeof(WSD9MasterTurbineCalibration) };

        private System.ComponentModel.IContainer components = null;
        private C1.Win.C1Sizer.C1Sizer sizerMisc;
        private C1.Win.C1Input.C1Button butCancel;
        private C1.Win.C1Input.C1Button butOK;
        private C1.Win.C1InputPanel.C1InputPanel ipanGeneral;
        private C1.Win.C1InputPanel.InputLabel lblType;
        private C1.Win.C1InputPanel.InputComboBox cmbType;
        private C1.Win.C1InputPanel.InputLabel lblSetPoint;
        private C1.Win.C1InputPanel.InputNumericBox inbSetPoint;
        private C1.Win.C1InputPanel.InputLabel lblSetPointUnit;
        private C1.Win.C1InputPanel.InputLabel lblGroupName;
        private C1.Win.C1InputPanel.InputTextBox txtGroupName;
        private C1.Win.C1InputPanel.InputLabel lblNote;
        private C1.Win.C1InputPanel.InputTextBox txtNote;
        private C1.Win.C1InputPanel.InputCheckBox chkFlowFactorCalibration;
        private C1.Win.C1InputPanel.InputLabel lblBuoyancyFactor;
        private C1.Win.C1InputPanel.InputNumericBox inbBuoyancyFactor;
        private C1.Win.C1InputPanel.InputLabel lblAddMode;
        private C1.Win.C1InputPanel.InputComboBox cmbAddMode;

        #endregion

        #region Construction

        /// <summary>
        /// In Edit mode point is the point edited; in AddNew mode it is the template and the
        /// insert position, and may be null.
        /// </summary>
        public WSD9FormEditMeasurement(ModeEnum mode, IWSD9Transmitter transmitter, WSD9Localizer localizer, WSD9Settings settings,
            WSD9Measurements measurements, IWSD9Measurement point, double buoyancyFactor, AddModeEnum addMode)
        {
            // The controls must exist first. The fields are only filled on Load, so properties set
            // after construction and before showing still take effect.
            InitializeComponent();
            Mode = mode;
            Transmitter = transmitter;
            Localizer = localizer;
            Settings = settings;
            Measurements = measurements;
            MeasurementPoint = point;
            BuoyancyFactor = buoyancyFactor;
            AddMode = addMode;
            LastIndex = -1;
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

        #region Properties

        public ModeEnum Mode { get; private set; }
        public IWSD9Transmitter Transmitter { get; set; }
        public WSD9Localizer Localizer { get; set; }
        public WSD9Settings Settings { get; set; }
        public WSD9Measurements Measurements { get; set; }
        public IWSD9Measurement MeasurementPoint { get; set; }
        public double BuoyancyFactor { get; set; }
        public AddModeEnum AddMode { get; set; }

        /// <summary>
        /// Index of the point added or edited; -1 until OK.
        /// </summary>
        public int LastIndex { get; private set; }

        #endregion

        #region Methods

        private string GetText(string key)
        {
            return Localizer.GetText(HSecForm, key);
        }

        private void SetLanguage()
        {
            // The title depends on Mode, which the constructor always sets before Load can run.
            Text = GetText(Mode == ModeEnum.Edit ? HKeyformTitleEdit : HKeyformTitleNew);
            lblType.Text = GetText(HKeylblType);
            lblSetPoint.Text = GetText(HKeylblSetPoint);
            lblGroupName.Text = GetText(HKeylblGroupName);
            lblNote.Text = GetText(HKeylblNote);
            chkFlowFactorCalibration.Text = GetText(HKeychkFlowFactorCalibration);
            lblBuoyancyFactor.Text = GetText(HKeylblBuoyancyFactor);
            lblAddMode.Text = GetText(HKeylblAddMode);
            butOK.Text = GetText(HKeybutOK);
            butCancel.Text = GetText(HKeybutCancel);
        }

        /// <summary>
        /// Fills the fields from the point; the set point is shown in the batch set point unit.
        /// </summary>
        private void ShowMeasurement()
        {
            cmbType.Items.Clear();
            // Items are added in the same order as PointTypes, so a list index maps straight to a
            // type. Index 0 must stay the zero calibration, because the set point box is disabled
            // for that index.
            cmbType.Items.Add(GetText(HKeympNameZeroCal));
            cmbType.Items.Add(GetText(HKeympNameBatchCal));
            cmbType.Items.Add(GetText(HKeympNameBatchUntilFlow));
            cmbType.Items.Add(GetText(HKeympNameMasterTurbineCalibration));
            cmbAddMode.Items.Clear();
            cmbAddMode.Items.Add(GetText(HKeyaddModeAddToEnd));
            cmbAddMode.Items.Add(GetText(HKeyaddModeInsertAfterIndex));
            // Casting the enum gives the list index: AddToEnd selects 0 and InsertAfterIndex
            // selects 1.
            cmbAddMode.SelectedIndex = (int)AddMode;

            WSD9Item item = Transmitter.Items.GetItem(ItemIdBatchSetPoint);
            lblSetPointUnit.Text = item.GetUnitName();
            inbBuoyancyFactor.Value = (decimal)BuoyancyFactor;

            if (MeasurementPoint == null)
            {
                // Without a point the dialog defaults to a batch calibration (index 1) with set
                // point 0 and empty text fields.
                cmbType.SelectedIndex = 1;
                inbSetPoint.Value = 0;
            }
            else
            {
                // A point whose type is not in PointTypes gets -1 from IndexOf, which Math.Max
                // turns into 0, the zero calibration entry.
                cmbType.SelectedIndex = Math.Max(0, Array.IndexOf(PointTypes, MeasurementPoint.GetType()));
                // The conversion matches the unit label set above; Save reverses it with
                // ToBaseUnit so the stored value stays in base units.
                inbSetPoint.Value = (decimal)Transmitter.ToUnit(MeasurementPoint.SetPoint, ItemIdBatchSetPoint, 0);
                txtGroupName.Text = MeasurementPoint.GroupName;
                txtNote.Text = MeasurementPoint.Note;
                chkFlowFactorCalibration.Checked = MeasurementPoint.FlowFactorCalibration;
            }

            // The type of an existing point is fixed; the add mode only applies to new points.
            cmbType.Enabled = Mode == ModeEnum.AddNew;
            cmbAddMode.Enabled = Mode == ModeEnum.AddNew;
            // Set here so the box matches the type just selected, whichever branch chose it.
            inbSetPoint.Enabled = cmbType.SelectedIndex != 0;
        }

        /// <summary>
        /// Display value to base value of the batch set point, (value - Offset) / Slope.
        /// </summary>
        private double ToBaseUnit(double value)
        {
            WSD9Item item = Transmitter.Items.GetItem(ItemIdBatchSetPoint);
            WSD9Unit unit = Transmitter.GetUnit(item, item.Variables[0]);
            // Example: with Offset 2 and Slope 0.5, a displayed 10 gives (10 - 2) / 0.5 = 16. A
            // missing unit or a zero slope returns the value unchanged rather than dividing by
            // zero.
            return (unit == null || unit.Slope == 0) ? value : (value - unit.Offset) / unit.Slope;
        }

        /// <summary>
        /// Writes the fields into the edited point, or creates the new point and adds it.
        /// </summary>
        private void Save()
        {
            // The set point is converted once and used both for adding to the list and for the
            // point itself. In Edit mode MeasurementPoint is written directly, so it must be set.
            BuoyancyFactor = (double)inbBuoyancyFactor.Value;
            double setPoint = ToBaseUnit((double)inbSetPoint.Value);
            IWSD9Measurement point = MeasurementPoint;

            if (Mode == ModeEnum.AddNew)
            {
                // A list with no selection gives -1, which Math.Max maps to AddToEnd.
                AddMode = (AddModeEnum)Math.Max(0, cmbAddMode.SelectedIndex);
                // Every type in PointTypes needs a constructor taking the transmitter, the item
                // list and the measurements, or CreateInstance throws a MissingMethodException.
                point = (IWSD9Measurement)Activator.CreateInstance(PointTypes[Math.Max(0, cmbType.SelectedIndex)], Transmitter, Measurements.ItemList, Measurements);
                // Insertion needs a template point; without one the new point is appended even if
                // InsertAfterIndex was chosen.
                if (AddMode == AddModeEnum.InsertAfterIndex && MeasurementPoint != null)
                {
                    // Example: after a point with Index 3, the new point goes to position 4.
                    Measurements.Insert(MeasurementPoint.Index + 1, point, setPoint);
                }
                else
                {
                    Measurements.Add(point, setPoint);
                }
            }

            // For an added point these fields are set after it joined the list. A zero calibration
            // always gets set point 0, whatever the box held.
            point.SetPoint = point is WSD9ZeroCalibration ? 0 : setPoint;
            point.GroupName = txtGroupName.Text;
            point.Note = txtNote.Text;
            point.FlowFactorCalibration = chkFlowFactorCalibration.Checked;
            // Marks the point as modified on every OK, even when no field differs.
            point.Changed = true;
            // Read after Add or Insert so that it reflects the point's position in the list.
            LastIndex = point.Index;
        }

        #endregion

        #region Event handling

        private void WSD9FormEditMeasurement_Load(object sender, EventArgs e)
        {
            // Theme and culture come before the texts and values are filled in. The culture is set
            // on the current thread, not only on this form.
            Settings.SetWindowTheme(this);
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(Settings.UICultureName);
            SetLanguage();
            ShowMeasurement();
        }

        /// <summary>
        /// Keeps the set point box in step with the type list. The box keeps its value, and Save
        /// ignores that value for a zero calibration.
        /// </summary>
        private void cmbType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A zero calibration has no set point.
            inbSetPoint.Enabled = cmbType.SelectedIndex != 0;
        }

        private void butOK_Click(object sender, EventArgs e)
        {
            // Save must run before DialogResult is set, because setting it closes the modal dialog
            // and the caller then reads LastIndex and the other properties.
            Save();
            DialogResult = DialogResult.OK;
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Builds the controls and wires the type change handler, the OK click and Load. Enter
        /// presses OK and so runs Save, while Escape or Cancel closes with DialogResult.Cancel
        /// without saving.
        /// </summary>
        private void InitializeComponent()
        {
            this.sizerMisc = new C1.Win.C1Sizer.C1Sizer();
            this.ipanGeneral = new C1.Win.C1InputPanel.C1InputPanel();
            this.lblType = new C1.Win.C1InputPanel.InputLabel();
            this.cmbType = new C1.Win.C1InputPanel.InputComboBox();
            this.lblSetPoint = new C1.Win.C1InputPanel.InputLabel();
            this.inbSetPoint = new C1.Win.C1InputPanel.InputNumericBox();
            this.lblSetPointUnit = new C1.Win.C1InputPanel.InputLabel();
            this.lblGroupName = new C1.Win.C1InputPanel.InputLabel();
            this.txtGroupName = new C1.Win.C1InputPanel.InputTextBox();
            this.lblNote = new C1.Win.C1InputPanel.InputLabel();
            this.txtNote = new C1.Win.C1InputPanel.InputTextBox();
            this.chkFlowFactorCalibration = new C1.Win.C1InputPanel.InputCheckBox();
            this.lblBuoyancyFactor = new C1.Win.C1InputPanel.InputLabel();
            this.inbBuoyancyFactor = new C1.Win.C1InputPanel.InputNumericBox();
            this.lblAddMode = new C1.Win.C1InputPanel.InputLabel();
            this.cmbAddMode = new C1.Win.C1InputPanel.InputComboBox();
            this.butCancel = new C1.Win.C1Input.C1Button();
            this.butOK = new C1.Win.C1Input.C1Button();
            ((System.ComponentModel.ISupportInitialize)(this.sizerMisc)).BeginInit();
            this.sizerMisc.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ipanGeneral)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.butCancel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.butOK)).BeginInit();
            this.SuspendLayout();
            // 
            // sizerMisc
            // 
            this.sizerMisc.Controls.Add(this.ipanGeneral);
            this.sizerMisc.Controls.Add(this.butCancel);
            this.sizerMisc.Controls.Add(this.butOK);
            this.sizerMisc.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sizerMisc.GridDefinition = "85:False:False;10:False:True;\t54:False:False;21:False:True;21:False:True;";
            this.sizerMisc.Location = new System.Drawing.Point(0, 0);
            this.sizerMisc.Name = "sizerMisc";
            this.sizerMisc.Size = new System.Drawing.Size(372, 262);
            this.sizerMisc.TabIndex = 1;
            // 
            // ipanGeneral
            // 
            this.ipanGeneral.AutoSizeElement = C1.Framework.AutoSizeElement.Both;
            this.ipanGeneral.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.ipanGeneral.Items.Add(this.lblType);
            this.ipanGeneral.Items.Add(this.cmbType);
            this.ipanGeneral.Items.Add(this.lblSetPoint);
            this.ipanGeneral.Items.Add(this.inbSetPoint);
            this.ipanGeneral.Items.Add(this.lblSetPointUnit);
            this.ipanGeneral.Items.Add(this.lblGroupName);
            this.ipanGeneral.Items.Add(this.txtGroupName);
            this.ipanGeneral.Items.Add(this.lblNote);
            this.ipanGeneral.Items.Add(this.txtNote);
            this.ipanGeneral.Items.Add(this.chkFlowFactorCalibration);
            this.ipanGeneral.Items.Add(this.lblBuoyancyFactor);
            this.ipanGeneral.Items.Add(this.inbBuoyancyFactor);
            this.ipanGeneral.Items.Add(this.lblAddMode);
            this.ipanGeneral.Items.Add(this.cmbAddMode);
            this.ipanGeneral.Location = new System.Drawing.Point(4, 4);
            this.ipanGeneral.Name = "ipanGeneral";
            this.ipanGeneral.Size = new System.Drawing.Size(364, 219);
            this.ipanGeneral.TabIndex = 15;
            // 
            // input items, one row each
            // 
            this.lblType.Break = C1.Win.C1InputPanel.BreakType.None;
            this.lblType.Name = "lblType";
            this.lblType.Width = 120;
            this.cmbType.Break = C1.Win.C1InputPanel.BreakType.Row;
            this.cmbType.Name = "cmbType";
            this.cmbType.Width = 200;
            this.cmbType.SelectedIndexChanged += new System.EventHandler(this.cmbType_SelectedIndexChanged);
            this.lblSetPoint.Name = "lblSetPoint";
            this.lblSetPoint.Width = 120;
            this.inbSetPoint.Maximum = new decimal(new int[] { -1, -1, -1, 0 });
            this.inbSetPoint.DecimalPlaces = 3;
            this.inbSetPoint.Name = "inbSetPoint";
            this.inbSetPoint.Width = 120;
            this.lblSetPointUnit.Break = C1.Win.C1InputPanel.BreakType.Row;
            this.lblSetPointUnit.Name = "lblSetPointUnit";
            this.lblGroupName.Name = "lblGroupName";
            this.lblGroupName.Width = 120;
            this.txtGroupName.Break = C1.Win.C1InputPanel.BreakType.Row;
            this.txtGroupName.Name = "txtGroupName";
            this.txtGroupName.Width = 200;
            this.lblNote.Name = "lblNote";
            this.lblNote.Width = 120;
            this.txtNote.Break = C1.Win.C1InputPanel.BreakType.Row;
            this.txtNote.Name = "txtNote";
            this.txtNote.Width = 200;
            this.chkFlowFactorCalibration.Break = C1.Win.C1InputPanel.BreakType.Row;
            this.chkFlowFactorCalibration.Name = "chkFlowFactorCalibration";
            this.lblBuoyancyFactor.Name = "lblBuoyancyFactor";
            this.lblBuoyancyFactor.Width = 120;
            this.inbBuoyancyFactor.Break = C1.Win.C1InputPanel.BreakType.Row;
            this.inbBuoyancyFactor.DecimalPlaces = 6;
            this.inbBuoyancyFactor.Name = "inbBuoyancyFactor";
            this.inbBuoyancyFactor.Width = 120;
            this.lblAddMode.Name = "lblAddMode";
            this.lblAddMode.Width = 120;
            this.cmbAddMode.Break = C1.Win.C1InputPanel.BreakType.Row;
            this.cmbAddMode.Name = "cmbAddMode";
            this.cmbAddMode.Width = 200;
            // 
            // butCancel
            // 
            this.butCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.butCancel.Location = new System.Drawing.Point(293, 233);
            this.butCancel.Name = "butCancel";
            this.butCancel.Size = new System.Drawing.Size(75, 25);
            this.butCancel.TabIndex = 14;
            this.butCancel.Text = "Cancel";
            this.butCancel.UseVisualStyleBackColor = true;
            // 
            // butOK
            // 
            this.butOK.Location = new System.Drawing.Point(214, 233);
            this.butOK.Name = "butOK";
            this.butOK.Size = new System.Drawing.Size(75, 25);
            this.butOK.TabIndex = 13;
            this.butOK.Text = "OK";
            this.butOK.UseVisualStyleBackColor = true;
            this.butOK.Click += new System.EventHandler(this.butOK_Click);
            // 
            // WSD9FormEditMeasurement
            // 
            this.AcceptButton = this.butOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundColor = System.Drawing.Color.FromArgb(246, 246, 246);
            this.CancelButton = this.butCancel;
            this.ClientSize = new System.Drawing.Size(372, 262);
            this.Controls.Add(this.sizerMisc);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WSD9FormEditMeasurement";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Measurement Point";
            this.VisualStyleHolder = C1.Win.C1Ribbon.VisualStyle.Custom;
            this.Load += new System.EventHandler(this.WSD9FormEditMeasurement_Load);
            ((System.ComponentModel.ISupportInitialize)(this.sizerMisc)).EndInit();
            this.sizerMisc.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ipanGeneral)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.butCancel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.butOK)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
