/*
 * Shows a modal dialog for editing the unit and decimal count of an item's first variable. The
 * constructor stores the localizer, settings, transmitter and item. On Load, the form applies the
 * window theme, sets the thread culture, localizes its captions, fills the unit list from the
 * variable's dimension and preselects the current unit. Pressing OK writes the chosen unit and
 * decimals back into that same variable object and closes the dialog. Cancel closes it through the
 * designer-set DialogResult without writing anything.
 */
using System;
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
using TelsaVan;
using C1.Win.C1SuperTooltip;
using C1.Win.C1Command;
using System.Globalization;
using System.Threading;

namespace BrivaNo
{
    public class WSD9FormEditUnits : TelsaVan.ChildRibbonForm
    {
        #region Construction/Destruction

        /// <summary>
        /// InitializeComponent runs first, so the controls exist before the dependencies are
        /// assigned; nothing reads the dependencies until the Load event.
        /// </summary>
        public WSD9FormEditUnits(TelsaVan.WSD9Localizer localizer, TelsaVan.WSD9Settings settings, TelsaVan.IWSD9Transmitter transmitter, TelsaVan.WSD9Item item)
        {
            InitializeComponent();
            Localizer = localizer;
            Settings = settings;
            Transmitter = transmitter;
            Item = item;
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

        #region Fields

        /// <summary>
        /// Section and key names passed to the localizer; HSecApplication names a shared section
        /// and HSecForm the section holding this dialog's own captions.
        /// </summary>
        private const string HSecApplication = "Application";
        private const string HKeybutMsgBoxButtonNames = "butMsgBoxButtonNames";

        private const string HSecForm = "UnitEditor";
        private const string HKeyformTitle = "formTitle";
        private const string HKeylblUnit = "lblUnit";
        private const string HKeylblDecimals = "lblDecimals";
        private const string HKeybutOK = "butOK";
        private const string HKeybutCancel = "butCancel";

        private System.ComponentModel.IContainer components = null;
        private C1.Win.C1Sizer.C1Sizer sizerMisc;
        private C1.Win.C1Input.C1Button butCancel;
        private C1.Win.C1Input.C1Button butOK;
        private C1.Win.C1InputPanel.C1InputPanel ipanGeneral;
        private C1.Win.C1InputPanel.InputLabel lblUnit;
        private C1.Win.C1InputPanel.InputComboBox cmbUnits;
        private C1.Win.C1InputPanel.InputLabel lblDecimals;
        private C1.Win.C1InputPanel.InputNumericBox inbDecimals;

        #endregion
        
        #region Event handling
        private void WSD9FormEditUnits_Load(object sender, System.EventArgs e)
        {
            this.ChangeTheme();
            this.ShowUnitAndDecimals();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Overwrites the English captions set in InitializeComponent with localized text from the
        /// form's section.
        /// </summary>
        private void SetLanguage()
        {
            this.Text = this.GetText(HKeyformTitle);
            this.lblDecimals.Text = this.GetText(HKeylblDecimals);
            this.lblUnit.Text = this.GetText(HKeylblUnit);
            this.butOK.Text = this.GetText(HKeybutOK);
            this.butCancel.Text = this.GetText(HKeybutCancel);
        }
        private string GetText(string key)
        {
            return this.Localizer.GetText(HSecForm, key);
        }

        private string GetTextApp(string key)
        {
            return this.Localizer.GetText(HSecApplication, key);
        }
        /// <summary>
        /// The culture is set on the current (UI) thread before the captions are localized, so
        /// later formatting on this thread follows Settings.UICultureName.
        /// </summary>
        private void ChangeTheme()
        {
            this.Settings.SetWindowTheme(this);

            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(this.Settings.UICultureName);
            this.SetLanguage();
        }

        /// <summary>
        /// Only Variables[0] is edited, so the item must have at least one variable. The combo
        /// shows each unit's Title and keys it by UnitID.
        /// </summary>
        private void ShowUnitAndDecimals()
        {

            WSD9Variable v = this.Item.Variables[0];
            WSD9Dimension d = Transmitter.Dimensions.GetDimension(v.Dimension);

            this.cmbUnits.DataSource = d.Units;
            this.cmbUnits.DisplayMember = "Title";
            this.cmbUnits.ValueMember = "UnitID";
            this.cmbUnits.SelectedItem = d.Units.GetUnit(v.Unit);

            this.inbDecimals.Value = v.Decimals;
        }

        /// <summary>
        /// If nothing is selected in the combo, the variable keeps its old unit. The decimal value
        /// is cast to int, and the designer caps it at 8.
        /// </summary>
        private bool Save()
        {
            WSD9Variable v = this.Item.Variables[0];
            
            WSD9Unit unit = cmbUnits.SelectedItem as WSD9Unit;
            if (unit != null)
            {
                v.Unit = unit.UnitID;
            }

            v.Decimals = (int)this.inbDecimals.Value;
            return true;
        }
        #endregion

        #region Properties
        public TelsaVan.WSD9Localizer Localizer { get; set; }
        public TelsaVan.WSD9Settings Settings { get; set; }

        public IWSD9Transmitter Transmitter { get; set; }

        public WSD9Item Item { get; set; }
        #endregion

        #region Eventhandling
        /// <summary>
        /// Save runs before DialogResult is set, so the variable is already updated when the caller
        /// sees OK; Save's result is not checked.
        /// </summary>
        private void butOK_Click(object sender, EventArgs e)
        {
            this.Save();
            this.DialogResult = System.Windows.Forms.DialogResult.OK;

        }
        #endregion

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.sizerMisc = new C1.Win.C1Sizer.C1Sizer();
            this.ipanGeneral = new C1.Win.C1InputPanel.C1InputPanel();
            this.lblUnit = new C1.Win.C1InputPanel.InputLabel();
            this.cmbUnits = new C1.Win.C1InputPanel.InputComboBox();
            this.lblDecimals = new C1.Win.C1InputPanel.InputLabel();
            this.inbDecimals = new C1.Win.C1InputPanel.InputNumericBox();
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
            this.sizerMisc.GridDefinition = "72.3880597014925:False:False;18.6567164179104:False:True;\t38.9705882352941:False:False;27.5735294117647:False:True;27.5735294117647:False:True;";
            this.sizerMisc.Location = new System.Drawing.Point(0, 0);
            this.sizerMisc.Name = "sizerMisc";
            this.sizerMisc.Size = new System.Drawing.Size(272, 134);
            this.sizerMisc.TabIndex = 1;
            this.sizerMisc.Text = "c1Sizer1";
            // 
            // ipanGeneral
            // 
            this.ipanGeneral.AutoSizeElement = C1.Framework.AutoSizeElement.Both;
            this.ipanGeneral.CapturedElement = null;
            this.ipanGeneral.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.ipanGeneral.Items.Add(this.lblUnit);
            this.ipanGeneral.Items.Add(this.cmbUnits);
            this.ipanGeneral.Items.Add(this.lblDecimals);
            this.ipanGeneral.Items.Add(this.inbDecimals);
            this.ipanGeneral.Location = new System.Drawing.Point(4, 4);
            this.ipanGeneral.Name = "ipanGeneral";
            this.ipanGeneral.Size = new System.Drawing.Size(264, 97);
            this.ipanGeneral.TabIndex = 15;
            this.ipanGeneral.VisualStyle = C1.Win.C1InputPanel.VisualStyle.Custom;
            // 
            // lblUnit
            // 
            this.lblUnit.Break = C1.Win.C1InputPanel.BreakType.Row;
            this.lblUnit.Name = "lblUnit";
            this.lblUnit.Text = "Units:";
            // 
            // cmbUnits
            // 
            this.cmbUnits.Name = "cmbUnits";
            // 
            // lblDecimals
            // 
            this.lblDecimals.Break = C1.Win.C1InputPanel.BreakType.Row;
            this.lblDecimals.Name = "lblDecimals";
            this.lblDecimals.Text = "Decimals";
            // 
            // inbDecimals
            // 
            this.inbDecimals.Maximum = new decimal(new int[] {
            8,
            0,
            0,
            0});
            this.inbDecimals.Name = "inbDecimals";
            // 
            // butCancel
            // 
            this.butCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.butCancel.Location = new System.Drawing.Point(193, 105);
            this.butCancel.Name = "butCancel";
            this.butCancel.Size = new System.Drawing.Size(75, 25);
            this.butCancel.TabIndex = 14;
            this.butCancel.Text = "Cancel";
            this.butCancel.UseVisualStyleBackColor = true;
            // 
            // butOK
            // 
            this.butOK.Location = new System.Drawing.Point(114, 105);
            this.butOK.Name = "butOK";
            this.butOK.Size = new System.Drawing.Size(75, 25);
            this.butOK.TabIndex = 13;
            this.butOK.Text = "OK";
            this.butOK.UseVisualStyleBackColor = true;
            this.butOK.Click += new System.EventHandler(this.butOK_Click);
            // 
            // WSD9FormEditUnits
            // 
            this.AcceptButton = this.butOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundColor = System.Drawing.Color.FromArgb(246, 246, 246);
            this.CancelButton = this.butCancel;
            this.ClientSize = new System.Drawing.Size(272, 134);
            this.Controls.Add(this.sizerMisc);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WSD9FormEditUnits";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Unit and Decimals Editor";
            this.VisualStyleHolder = C1.Win.C1Ribbon.VisualStyle.Custom;
            this.Load += new System.EventHandler(this.WSD9FormEditUnits_Load);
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
