/*
 * Dialog that edits the unit and the number of decimals of a WSD9FPValue. On the Load event it
 * applies the theme and UI culture, sets localized captions, and then fills the unit list and the
 * decimals box from the value. OK writes the choices back into the same WSD9FPValue and closes
 * with DialogResult.OK. Cancel closes through its designer-set DialogResult without writing
 * anything.
 */
using System;
using System.Windows.Forms;
using TelsaVan;

namespace BrivaNo.Functions.SensorSizeTable
{
    /// <summary>
    /// part of BrivaNo
    /// </summary>
    public partial class UnitEditorForm : ChildRibbonForm
    {
        //--- Constants ---

        // Section

        private const string HSecApplication = "Application";
        private const string HKeybutMsgBoxButtonNames = "butMsgBoxButtonNames";
      
        // Sections
        private const string HSecForm = "UnitEditor";

        // Keys

        private const string HKeyformTitle = "formTitle";
        private const string HKeylblUnit = "lblUnit";
        private const string HKeylblDecimals = "lblDecimals";
        private const string HKeybutOK = "butOK";
        private const string HKeybutCancel = "butCancel";

        /// <summary>
        /// The three objects are only stored here; all of them are first used on the Load event, so
        /// they must be non-null by then.
        /// </summary>
        public UnitEditorForm(WSD9Localizer localizer, WSD9Settings settings, WSD9FPValue value)
        {
            InitializeComponent();
            Localizer = localizer;
            Settings = settings;
            Value = value;
        }

        private void UnitEditorForm_Load(object sender, System.EventArgs e)
        {
            ChangeTheme();
            ShowUnitAndDecimals();
        }

        private void SetLanguage()
        {
            Text = GetText(HKeyformTitle);
            lblDecimals.Text = GetText(HKeylblDecimals);
            lblUnit.Text = GetText(HKeylblUnit);
            butOK.Text = GetText(HKeybutOK);
            butCancel.Text = GetText(HKeybutCancel);
        }

        private string GetText(string key)
        {
            return Localizer.GetText(HSecForm, key);   
        }

        private string GetTextApp(string key)
        {
            return Localizer.GetText(HSecApplication, key);
        }


        private void ChangeTheme()
        {
            Settings.SetWindowTheme(this);
            // The culture is set for the whole UI thread, not just this form, and it is set before
            // SetLanguage fills in the captions.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(Settings.UICultureName);
            SetLanguage();
        }

        private void ShowUnitAndDecimals()
        {
            cmbUnits.DataSource = Value.GetUnits();
            cmbUnits.DisplayMember = "Title";
            cmbUnits.ValueMember = "UnitID";
            // Selection is made after DataSource and the member names are set, so the list exists
            // to select from.
            cmbUnits.SelectedItem = Value.GetUnit();
            // The designer caps the decimals box at 8.
            inbDecimals.Value = Value.Decimals;
        }

        private bool Save()
        {
            // With no unit selected, the value keeps its current unit; decimals are written either
            // way.
            WSD9Unit lsUnit = cmbUnits.SelectedItem as WSD9Unit;
            if (lsUnit != null)
            {
                Value.Unit = lsUnit.UnitID;
            }
            // The cast to int drops any fractional part of the box's decimal value.
            Value.Decimals = (int)inbDecimals.Value;
            return true;
        }

        public WSD9Localizer Localizer { get; set; }

        public WSD9Settings Settings { get; set; }

        public WSD9FPValue Value { get; set; }

        private void butOK_Click(object sender, System.EventArgs e)
        {
            Save();
            // Setting DialogResult closes the modal dialog; Save always returns true, so OK always
            // closes.
            DialogResult = System.Windows.Forms.DialogResult.OK;
        }
    }
}
