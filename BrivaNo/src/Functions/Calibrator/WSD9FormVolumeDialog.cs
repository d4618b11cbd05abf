/*
 * A modal dialog that turns a measured volume into a mass for one measurement point. It gets the
 * density from a temperature formula plus a density offset chosen per calibration lab. The
 * constructor clones the transmitter items it needs, averages the point's temperature over its
 * samples, loads the saved offsets, computes the density and fills in the volume as the point's
 * value divided by that density. The Load handler then localizes the form and fills the boxes,
 * unit labels and formats. After that, any edit of volume, density, offset or volume unit
 * recalculates the mass through CalculateMass, and the FormLoad flag keeps those handlers idle
 * during setup. OK stores the result in Mass; Cancel sets it to zero.
 */
using C1.Win.C1FlexGrid;
using C1.Win.C1InputPanel;
using C1.Win.C1Input;
using C1.Win.C1SuperTooltip;
using C1.Win.C1Gauge;
using System;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Threading;
using System.Globalization;
using System.Xml.Serialization;
using TelsaVan;
using BrateTra;
using WSD9Wizard;
using WSD9DMXDisplay;
using C1.Win.C1Document;
using System.Linq;

namespace BrivaNo.Functions.Calibrator
{
    /// <summary>
    /// WSD9FormVolumeDialog.
    /// </summary>
    public partial class WSD9FormVolumeDialog : ChildRibbonForm
    {
        #region Public Types

        #endregion // Public Types


        #region Constants

        /// <summary>
        /// Section and key names passed to Localizer.GetText; the form's own texts are read from
        /// the HSecForm section and GetTextApp reads from HSecApplication.
        /// </summary>
        private const String HSecApplication = "Application";
        private const String HKeybutMsgBoxButtonNames = "butMsgBoxButtonNames";

        private const String HSecForm = "WSD9FormVolumeDialog";
        private const String HKeyFormTitle = "formTitle";

        private const String HKeygrpInput = "grpInput";
        private const String HKeylblVolume = "lblVolume";

        private const String HKeygrpCalculatedMass = "grpCalculatedMass";
        private const String HKeylblTemperature = "lblTemperature";
        private const String HKeylblDensity = "lblDensity";
        private const String HKeylblCalculatedMass = "lblCalculatedMass";
        private const String HKeylblLab = "lblLab";
        private const String HKeybutSelectLabTTip = "butSelectLabTTip";

        private const String HKeybutOK = "butOK";
        private const String HKeybutCancel = "butCancel";
                                
        /// <summary>
        /// Item IDs looked up in Transmitter.Items and matched against ItemID in the measurement's
        /// item list.
        /// </summary>
        private readonly Int32 ITMID_VOLUME_TOTAL = 101;
        private readonly Int32 ITMID_BATCH_COUNTER = 90;
        private readonly Int32 ITMID_TEMPERATURE = 65;
        private readonly Int32 ITMID_DENSITY = 70;

        /// <summary>
        /// Returned by GetAverageTemperature and GetAverageDensity when no average is formed, and
        /// passed on as a temperature as it stands.
        /// </summary>
        private const double defErrorTemperature = -1000;
        private const double defErrorDensity = -1000;

        /// <summary>
        /// Joined with Settings.AppFolderConfiguration in GetDensityOffsets to give the file path.
        /// </summary>
        public const string FileNameDensityOffsets = "density_offsets.xml";

        #endregion // Constants


        #region Constructors (and Destructor)

        /// <summary>
        /// Initializes a new instance of the WSD9FormVolumeDialog class.
        /// </summary>
        public WSD9FormVolumeDialog(IWSD9Transmitter transmitter, IWSD9Measurement measurementPoint, WSD9Localizer localizer, WSD9Settings settings)
        {
            this.InitializeComponent();
            // The values filled in below must not recalculate the mass from the still empty boxes.
            FormLoad = true;
                        
            Transmitter = transmitter;
            Localizer = localizer;
            Settings = settings;
            MeasurementPoint = measurementPoint;

            // DensityOffset is a second clone of the density item and Mass a second clone of the
            // batch counter item, so each takes the unit name and decimals of its source item.
            Volume = Transmitter.Items.GetItem(ITMID_VOLUME_TOTAL).Clone();
            BatchCounter = Transmitter.Items.GetItem(ITMID_BATCH_COUNTER).Clone();
            Density = Transmitter.Items.GetItem(ITMID_DENSITY).Clone();
            DensityOffset = Transmitter.Items.GetItem(ITMID_DENSITY).Clone();
            Mass = Transmitter.Items.GetItem(ITMID_BATCH_COUNTER).Clone();
            Temperature = Transmitter.Items.GetItem(ITMID_TEMPERATURE).Clone();
            
            // Widens every box to the full decimal range, replacing the Maximum set in
            // InitializeComponent.
            inbVolume.Maximum = Decimal.MaxValue;
            inbVolume.Minimum = Decimal.MinValue;

            inbTemperature.Maximum = Decimal.MaxValue;
            inbTemperature.Minimum = Decimal.MinValue;

            inbDensity.Maximum = Decimal.MaxValue;
            inbDensity.Minimum = Decimal.MinValue;

            inbCalculatedMass.Maximum = Decimal.MaxValue;
            inbCalculatedMass.Minimum = Decimal.MinValue;

            inbDensityOffset.Maximum = Decimal.MaxValue;
            inbDensityOffset.Minimum = Decimal.MinValue;

            CreateVolumeUnits();
                      
            // Must be set before the density is computed below; it is -1000 when no temperature
            // could be averaged.
            Temperature.BaseValue = GetAverageTemperature();            

            // The current lab's offset is used if there is one; otherwise the offset stays zero.
            DensityOffsets = GetDensityOffsets();
            DensityOffset.BaseValue = 0d;
            if (DensityOffsets.Current != null)
            {
                DensityOffset.BaseValue = DensityOffsets.Current.Value;
            }

            // Must run before GetDensity2 here, because the density is computed from the value now
            // shown in inbDensityOffset, not from DensityOffset.BaseValue.
            ShowDensityOffsetValue();

            Density.BaseValue = GetDensity2(WSD9Utility.lsCDbl(Temperature.BaseValue), (double)inbDensityOffset.Value);

            // Fills in the volume as the point's value divided by the base density, rounded to
            // three decimals: 1.996 / 0.998 gives 2.000. FormLoad is still true, so this does not
            // start a mass recalculation.
            if (Density.BaseValue != null)
            {
                double v = ((double)MeasurementPoint.Value / (double)Density.BaseValue);
                inbVolume.Value = (decimal)Math.Round(v, 3);
            }
        }

        #endregion // Constructors (and Destructor)


        #region event senders

        private void WSD9FormVolumeDialog_Load(object sender, System.EventArgs e)
        {
            ShowForm();
        }

        private void WSD9FormVolumeDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        private void WSD9FormVolumeDialog_FormClosed(object sender, FormClosedEventArgs e)
        {
        }

        #endregion // event senders

        #region Private Methods

        /// <summary>
        /// Replaces the designer texts with strings from the form's localizer section; the unit
        /// labels are set from the items in ShowForm instead.
        /// </summary>
        private void SetLanguage()
        {
            this.Text = GetText(HKeyFormTitle);

            grpInput.Text = GetText(HKeygrpInput);
            lblVolume.Text = GetText(HKeylblVolume);

            grpCalculatedMass.Text = GetText(HKeygrpCalculatedMass);
            lblCalculatedMass.Text = GetText(HKeylblCalculatedMass);
            lblTemperature.Text = GetText(HKeylblTemperature);
            lblDensity.Text = GetText(HKeylblDensity);
            lblCalibrationLab.Text = GetText(HKeylblLab);
            butSelectLab.ToolTipText = GetText(HKeybutSelectLabTTip);

            butOK.Text = GetText(HKeybutOK);
            butCancel.Text = GetText(HKeybutCancel);
        }

        private string GetText(String key)
        {
            return Localizer.GetText(HSecForm, key);
        }

        private string GetTextApp(String key)
        {
            return Localizer.GetText(HSecApplication, key);
        }

        /// <summary>
        /// Sets CurrentCulture on the calling thread, which stays in effect after this form closes,
        /// then loads the localized texts.
        /// </summary>
        private void ChangeTheme()
        {
            Settings.SetWindowTheme(this);

            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(Settings.UICultureName);

            SetLanguage();
        }

        /// <summary>
        /// Runs from Load, after the constructor has set every item value, and copies those values
        /// into the boxes in display units. FormLoad is raised for the whole method so these
        /// assignments do not run the recalculating handlers, and it is lowered only at the end.
        /// </summary>
        private void ShowForm()
        {
            FormLoad = true;

            ChangeTheme();
                       
            lblCalculatedMassUnit.Text = BatchCounter.GetUnitName();
            // The format joins "F0" with the item's decimals, so 3 decimals gives "F03", a
            // fixed-point format with three digits after the point.
            inbCalculatedMass.Format = String.Format("F0{0}", BatchCounter.Variables[0].Decimals);

            inbDensity.Value = (decimal)Transmitter.ToUnit(Density, 0);
            lblDensityUnit.Text = Density.GetUnitName();
            inbDensity.Format = String.Format("F0{0}", Density.Variables[0].Decimals);

            ShowDensityOffsetValue();
            
            inbTemperature.Value = (decimal)Transmitter.ToUnit(Temperature, 0);
            lblTemperatureUnit.Text = Temperature.GetUnitName();
            inbTemperature.Format = String.Format("F0{0}", Temperature.Variables[0].Decimals);

            inbVolume.DecimalPlaces = -1;
            
            // With no current lab the lab box keeps its empty designer text.
            if (DensityOffsets.Current != null)
            {
                txtCalibrationLab.Text = DensityOffsets.Current.LabName;
            }

            FormLoad = false;
        }

        /// <summary>
        /// Fills the unit combo with every unit of the volume item's dimension and selects the
        /// item's own unit; if GetUnit throws, the first unit is selected instead. The selected
        /// unit decides how CalculateMass reads the volume box.
        /// </summary>
        private void CreateVolumeUnits()
        {
            WSD9Variable var = Volume.Variables[0];
            WSD9Units units = null;

            units = Transmitter.Dimensions.GetDimension(var.Dimension).Units;

            cmbVolumeUnits.SelectedIndex = -1;

            cmbVolumeUnits.DataSource = units;
            cmbVolumeUnits.ValueMember = "UnitID";
            cmbVolumeUnits.DisplayMember = "Title";

            try
            {
                cmbVolumeUnits.SelectedItem = units.GetUnit(var.Unit);
            }
            catch
            {
                cmbVolumeUnits.SelectedIndex = 0;
            }
        }
                        
        /// <summary>
        /// Reads the volume in the unit selected in the combo and the density in the density item's
        /// unit. It returns 0 when the density variable, its dimension or either unit cannot be
        /// found.
        /// </summary>
        public double CalculateMass(decimal volume, decimal density)
        {
            double mass = 0;

            WSD9Unit volUnit = cmbVolumeUnits.SelectedItem as WSD9Unit;
            WSD9Variable desVar = Density.Variables[0];
            if (desVar == null)
                return mass;

            WSD9Dimension desDim = Transmitter.Dimensions.GetDimension(desVar.Dimension);
            if (desDim == null)
                return mass;

            WSD9Unit desUnit = desDim.Units.GetUnit(desVar.Unit);

            if (volUnit != null && desUnit != null)
            {
                // Each display value is turned back to the base unit by (value - Offset) / Slope;
                // 2 in a unit with slope 1000 and offset 0 becomes 0.002. The mass is the product
                // of the two base values, and both are written back to Volume and Density as a
                // side effect.
                Volume.BaseValue = ((double)volume - volUnit.Offset) / volUnit.Slope;
                Density.BaseValue = ((double)density - desUnit.Offset) / desUnit.Slope;
                mass = WSD9Utility.lsCDbl(Volume.BaseValue) * WSD9Utility.lsCDbl(Density.BaseValue);                                
            }

            return mass;
        }

        /// <summary>
        /// Quadratic in the distance from 25 degrees: at 25 it gives 0.997, and at 35 it gives
        /// 0.997 - 0.0026 - 0.000583264 = 0.993816736.
        /// </summary>
        private double GetDensity1(double temperature)
        {
            return 0.997 - 0.00026 * (temperature - 25) - 0.00000583264 * Math.Pow((temperature - 25), 2);
        }

        /// <summary>
        /// The offset is added before the division by 1000, so an offset of 1 raises the result by
        /// 0.001. At 3.983035 the squared term is zero, and with no offset the result is 999.97495
        /// / 1000 = 0.99997495.
        /// </summary>
        private double GetDensity2(double temperature, double densityOffset)
        {
            return (densityOffset + 999.97495 * (1 - (Math.Pow(temperature + -3.983035, 2) * (temperature + 301.797)) / (522528.9 * (temperature + 69.34881)))) / 1000;
        }

        /// <summary>
        /// Averages the temperature column over all samples. It returns -1000 when there is no
        /// measurement point, no temperature item or no sample. Samples of 20, 21 and 22.5 give
        /// 63.5 / 3 ≈ 21.17.
        /// </summary>
        public double GetAverageTemperature()
        {
            double averageTemperature = defErrorTemperature;

            if (MeasurementPoint == null)
                return averageTemperature;

            Int32 tempIdx = GetTemperatureItemIndex(MeasurementPoint);
            if (tempIdx < 0)
                return averageTemperature;
            double sum = 0;
            Int32 count = 0;
            foreach (WSD9Sample sample in MeasurementPoint.Samples)
            {
                sum += sample.Values[tempIdx];
                count++;
            }
            if (count > 0)
                averageTemperature = (sum / count);

            return averageTemperature;
        }

        /// <summary>
        /// Returns the Index of the first measurement item with the temperature item ID, which is
        /// the column read from each sample's Values, or -1 if no item matches.
        /// </summary>
        private Int32 GetTemperatureItemIndex(IWSD9Measurement measurementPoint)
        {
            Int32 index = -1;

            List<WSD9ItemListElement> temperatureItems = measurementPoint.Items.Where(item => item.Item.ItemID == ITMID_TEMPERATURE).ToList();

            if (temperatureItems.Count > 0)
            {
                index = temperatureItems[0].Index;
            }
                        
            return index;
        }


        /// <summary>
        /// Averages the density column the same way as GetAverageTemperature; the -1000 default is
        /// returned only when MeasurementPoint is null.
        /// </summary>
        public double GetAverageDensity()
        {
            double averageDensity = defErrorDensity;

            if (MeasurementPoint == null)
                return averageDensity;

            Int32 densityIdx = GetDensityItemIndex(MeasurementPoint);
            double sum = 0;
            Int32 count = 0;
            foreach (WSD9Sample sample in MeasurementPoint.Samples)
            {
                sum += sample.Values[densityIdx];
                count++;
            }
            averageDensity = (sum / count);

            return averageDensity;
        }

        /// <summary>
        /// Same lookup as GetTemperatureItemIndex, for the density item ID.
        /// </summary>
        private Int32 GetDensityItemIndex(IWSD9Measurement measurementPoint)
        {
            Int32 index = -1;

            List<WSD9ItemListElement> densityItems = measurementPoint.Items.Where(item => item.Item.ItemID == ITMID_DENSITY).ToList();

            if (densityItems.Count > 0)
            {
                index = densityItems[0].Index;
            }
                        
            return index;
        }

        /// <summary>
        /// Opens the offset dialog modally on this form's DensityOffsets object and returns true
        /// only for OK; butSelectLab_Click then reads DensityOffsets.Current from that same object.
        /// </summary>
        private bool ShowDensityOffsets()
        {
            bool result = false;

            Form form = new WSD9FormDensityOffset(DensityOffsets, Localizer, Settings, Transmitter);

            if (form.ShowDialog(this) == DialogResult.OK)
            {
                result = true;
            }

            form.Close();

            return result;
        }
        
        private WSD9DensityOffsets GetDensityOffsets()
        {
            string filePath = Path.Combine(Settings.AppFolderConfiguration, FileNameDensityOffsets);
            // A missing file gives the default offsets; Save then creates the file.
            return new WSD9DensityOffsets(filePath);
        }

        /// <summary>
        /// Shows the offset in display units, with the decimals taken from the density item, which
        /// DensityOffset was cloned from.
        /// </summary>
        private void ShowDensityOffsetValue()
        {            
            inbDensityOffset.Value = (decimal)Transmitter.ToUnit(DensityOffset, 0);
            inbDensityOffset.Format = String.Format("F0{0}", Density.Variables[0].Decimals);
            lblDensityOffsetUnit.Text = DensityOffset.GetUnitName();
        }

        #endregion // Private Methods


        #region Properties

        /// <summary>
        /// While true, every ValueChanged and ChangeCommitted handler returns at once. The
        /// constructor and ShowForm set it, and the end of ShowForm clears it.
        /// </summary>
        public bool FormLoad { get; set; }

        private IWSD9Transmitter Transmitter { get; set; }

        public IWSD9Measurement MeasurementPoint { get; set; }

         public WSD9Localizer Localizer { get; set; }
        
        public WSD9Settings Settings { get; set; }

        public WSD9Item Volume { get; set; }

        public WSD9Item BatchCounter { get; set; }

        public WSD9Item Temperature { get; set; }

        /// <summary>
        /// Result for the caller: it is set on OK and after a lab is chosen, and zeroed on Cancel;
        /// the edit handlers update only BatchCounter.
        /// </summary>
        public WSD9Item Mass { get; set; }

        public WSD9Item Density { get; set; }

        public WSD9Item DensityOffset { get; set; }

        /// <summary>
        /// Loaded from the configuration file in the constructor; Current can be null when no lab
        /// is selected.
        /// </summary>
        public WSD9DensityOffsets DensityOffsets { get; private set; }
        
        #endregion // Properties


        #region form events

        /// <summary>
        /// The button has no DialogResult of its own, so the form stays open unless the mass is
        /// above zero, for instance when CalculateMass returned 0 for a missing unit.
        /// </summary>
        private void butOK_Click(object sender, EventArgs e)
        {
            Mass.BaseValue = CalculateMass(inbVolume.Value, inbDensity.Value);
            BatchCounter.BaseValue = Mass.BaseValue;
            inbCalculatedMass.Value = (decimal)Transmitter.ToUnit(BatchCounter, 0);

            if (WSD9Utility.lsCDbl(Mass.BaseValue) > 0)
                DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Mass is zeroed so a caller reading it after Cancel gets no leftover value from an
        /// earlier OK attempt.
        /// </summary>
        private void butCancel_Click(object sender, EventArgs e)
        {
            Mass.BaseValue = 0;
            DialogResult = DialogResult.Cancel;
        }
        
        /// <summary>
        /// Updates BatchCounter and the mass box only; Mass keeps its value until OK or a lab
        /// selection.
        /// </summary>
        private void inbVolume_ValueChanged(object sender, EventArgs e)
        {
            if (FormLoad)
                return;

            BatchCounter.BaseValue = CalculateMass(inbVolume.Value, inbDensity.Value);
            inbCalculatedMass.Value = (decimal)Transmitter.ToUnit(BatchCounter, 0);
        }

        private void inbDensity_ValueChanged(object sender, EventArgs e)
        {
            if (FormLoad)
                return;

            BatchCounter.BaseValue = CalculateMass(inbVolume.Value, inbDensity.Value);
            inbCalculatedMass.Value = (decimal)Transmitter.ToUnit(BatchCounter, 0);
        }

        /// <summary>
        /// Recomputes the density from the stored average temperature and the new offset, shows it,
        /// then recomputes the mass from the updated density box.
        /// </summary>
        private void inbDensityOffset_ValueChanged(object sender, EventArgs e)
        {
            if (FormLoad)
                return;
            Density.BaseValue = GetDensity2(WSD9Utility.lsCDbl(Temperature.BaseValue), (double)inbDensityOffset.Value);
            inbDensity.Value = (decimal)Transmitter.ToUnit(Density, 0);

            BatchCounter.BaseValue = CalculateMass(inbVolume.Value, inbDensity.Value);
            inbCalculatedMass.Value = (decimal)Transmitter.ToUnit(BatchCounter, 0);
        }

        /// <summary>
        /// The volume number is not converted when the unit changes; it is read again in the new
        /// unit, so the mass changes. An empty volume box clears the mass box instead.
        /// </summary>
        private void cmbVolumeUnits_ChangeCommitted(object sender, EventArgs e)
        {
            if (FormLoad)
                return;

            if (inbVolume.ValueIsNull)
            {
                inbCalculatedMass.ValueIsNull = true;
                return;
            }

            BatchCounter.BaseValue = CalculateMass(inbVolume.Value, inbDensity.Value);
            inbCalculatedMass.Value = (decimal)Transmitter.ToUnit(BatchCounter, 0);
        }
        
        /// <summary>
        /// On OK the chosen lab's offset follows the same chain as in the constructor: offset box,
        /// then density from temperature and offset, then mass into both Mass and BatchCounter.
        /// Focus returns to the input panel whether or not the dialog was accepted.
        /// </summary>
        private void butSelectLab_Click(object sender, EventArgs e)
        {
            if(ShowDensityOffsets())
            {
                DensityOffset.BaseValue = DensityOffsets.Current.Value;
                ShowDensityOffsetValue();

                Density.BaseValue = GetDensity2(WSD9Utility.lsCDbl(Temperature.BaseValue), (double)inbDensityOffset.Value);
                inbDensity.Value = (decimal)Transmitter.ToUnit(Density, 0);

                Mass.BaseValue = CalculateMass(inbVolume.Value, inbDensity.Value);
                BatchCounter.BaseValue = Mass.BaseValue;
                inbCalculatedMass.Value = (decimal)Transmitter.ToUnit(BatchCounter, 0);

                if (DensityOffsets.Current != null)
                {
                    txtCalibrationLab.Text = DensityOffsets.Current.LabName;
                }

            }

            ipanGeneral.Focus();
        }

        #endregion // form events
                
    }
}
