/*
 * Lets the user view and change the serial-port and measurement settings of the scales in a
 * WSD9Scales collection, one scale at a time, in a modal dialog. The constructor fills the option
 * lists, and Load then applies window position, theme, thread culture and localized texts before
 * ShowScale copies the current scale's values into the controls. Picking another scale moves
 * Scales.CurrentIndex and redisplays, so EditedScale follows Scales.CurrentScale. On OK, Save
 * validates the port choices and writes the values back with unit conversion, and for an enabled
 * scale the connection dialog must return OK before the collection is saved. The FormLoad flag
 * keeps the change handlers idle until Load has finished.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1InputPanel;
using BrivaNo.Functions.Calibrator.Scales;
using TelsaVan;

namespace BrivaNo.Functions.Calibrator
{
    public partial class WSD9ScaleEditorForm : ChildRibbonForm       
	{
		#region Declaration of constants.
        /// <summary>
        /// Localizer section read by GetTextApp, for texts shared across the application rather
        /// than owned by this form.
        /// </summary>
        const string HSecApplication = "Application";
        const string HKeybutMsgBoxButtonNames = "butMsgBoxButtonNames";

        /// <summary>
        /// Localizer section that GetText(key) reads from; the HKey constants below are keys looked
        /// up within it.
        /// </summary>
        const string HSecForm = "WSD9ScaleEditorForm";
        const string HKeyFormTitle = "formTitle";
        const string HKeybutOK = "butOK";
        const string HKeybutCancel = "butCancel";
        const string HKeyighComSettings = "ighComSettings";
        const string HKeylblComPort = "lblComPort";
        const string HKeylblBaudRates = "lblBaudRates";
        const string HKeylblDataBits = "lblDataBits";
        const string HKeylblParity = "lblParity";
        const string HKeylblStopBits = "lblStopBits";
        const string HKeylblHandshake = "lblHandshake";
        const string HKeyighMeasurement = "ighMeasurement";
        const string HKeylblMaximum = "lblMaximum";
        const string HKeylblStopLimit = "lblStopLimit";
        const string HKeylblStopLimitUnit = "lblStopLimitUnit";
        const string HKeylblSameMassCount = "lblSameMassCount";
        const string HKeylblRepeatMax = "lblRepeatMax";
        const string HKeylblRepeatMaxUnit = "lblRepeatMaxUnit";
        const string HKeylblScaleType = "lblScaleType";
        const string HKeylblScaleCurrent = "lblScaleCurrent";
        /// <summary>
        /// This text is put into a combo's ErrorText whenever Save finds a port setting not
        /// selected or not parsable.
        /// </summary>
        const string HKeymsgRequiredField = "msgRequiredField";
        const string HKeychkEnable = "chkEnable";
        const string HKeylblTolerance = "lblTolerance";
        const string HKeylblSacleAddress = "lblSacleAddress";
        const string HKeylblFillingFilter = "lblFillingFilter";
        const string HKeylblFillingFilterUnit = "lblFillingFilterUnit";
        const string HKeylblDrainingFilter = "lblDrainingFilter";
        const string HKeylblDrainingFilterUnit = "lblDrainingFilterUnit";
        const string HKeylblFilteringMode = "lblFilteringMode";
        /// <summary>
        /// These two keys give the display texts of the two filtering-mode options, so the words
        /// shown are localized while the option order stays fixed.
        /// </summary>
        const string HKeytxtlblFilteringModeRange = "txtlblFilteringModeRange";
        const string HKeytxtlblFilteringModeSlope = "txtlblFilteringModeSlope";
        const string HKeycatchContainerIGHeader = "catchContainerIGHeader";
        const string HKeydigitalOutILabel = "digitalOutILabel";
        const string HKeydigitalOutILabelTtip = "digitalOutILabelTtip";
        const string HKeydigitalOutIComboBoxTtip = "digitalOutIComboBoxTtip";
        /// <summary>
        /// Used as a String.Format pattern with the output number 1 to 4 as its argument.
        /// </summary>
        const string HKeydigitalOutputIOption = "digitalOutputIOption";
        const string HKeydigitalOutLevelIComboBoxTtip = "digitalOutLevelIComboBoxTtip";
        const string HKeydigitalOutLevelHighIOption = "digitalOutLevelHighIOption";
        const string HKeydigitalOutLevelLowIOption = "digitalOutLevelLowIOption";
        const string HKeyemptyingTimeILabel = "emptyingTimeILabel";
        const string HKeyemptyingTimeILabelTtip = "emptyingTimeILabelTtip";
        const string HKeyemptyingTimeINumericBoxTtip = "emptyingTimeINumericBoxTtip";
        const string HKeyemptyingTimeUnitILabel = "emptyingTimeUnitILabel";
        const string HKeyenableEmptyingICheckBox = "enableEmptyingICheckBox";
        const string HKeyenableEmptyingICheckBoxTtip = "enableEmptyingICheckBoxTtip";
        #endregion

		#region Properties
        /// <summary>
        /// The scale whose values the controls show and Save writes into; the constructor, the
        /// scale combo handler and Save each reassign it from Scales.CurrentScale.
        /// </summary>
        public IWSD9Scale EditedScale { get; set; }
		public WSD9Scales Scales { get; set; }
		public WSD9Localizer Localizer { get; set; }
		public WSD9Settings Settings { get; set; }
        /// <summary>
        /// ComPorts and BaudRates hold the entries offered in the port and baud-rate combos; the
        /// constructor fills them and ShowAutoConnectForm hands them on to the connection dialog.
        /// </summary>
        public List<string> ComPorts { get; set; }
        public List<int> BaudRates { get; set; }

        /// <summary>
        /// True from the constructor until the end of Load; both ChangeCommitted handlers return at
        /// once while it is set, so selections made while filling the form do not run their logic.
        /// </summary>
        public bool FormLoad { get; set; }
        /// <summary>
        /// Set only through the constructor; when true, ShowScale fills and shows the
        /// catch-container group and Save writes its emptying settings, otherwise the group is
        /// hidden and those scale values are left untouched.
        /// </summary>
        public bool AutomatedTest { get; private set; }
		#endregion

        #region Constructor.
        public WSD9ScaleEditorForm(WSD9Scales scales, WSD9Localizer localizer, WSD9Settings settings, bool automatedTest = false)
        {
            InitializeComponent();

            FormLoad = true;
            if (scales != null)
            {
                EditedScale = scales.CurrentScale;
                Scales = scales;
            }
            Localizer = localizer;
            Settings = settings;
            AutomatedTest = automatedTest;

            // The builders run after Localizer and EditedScale are assigned: the filtering-mode,
            // valve and level lists take their texts through the localizer, and most other
            // builders read EditedScale to preselect the stored value.
            CreateMassUnits(cmbMassUnits);
            CreateScaleList(cmbScales);
            CreateComPortList(cmbComPorts);
            CreateBaudRateList(cmbBaudRates);
            CreateDataBitsList(cmbDataBits);
            CreateParityList(cmbParities);
            CreateStopBitsList(cmbStopBits);
            CreateHandshakeList(cmbHandshakes);
            CreateFilteringModeList(cmbFilteringMode);
            CreateEmptyingValveControlList(digitalOutIComboBox);
            CreateControlLevelList(digitalOutLevelIComboBox);
        }
        #endregion

        #region Event handlers
        /// <summary>
        /// Theme and language are applied before ShowScale, and FormLoad is cleared only after
        /// ShowScale has set every combo, so the selection changes made while filling the form are
        /// ignored by the handlers.
        /// </summary>
        private void WSD9ScaleEditorForm_Load(object sender, EventArgs e)
        {
            Settings.LoadWindowPosition(this);
            ChangeTheme();
 
			ShowScale();
            FormLoad = false;
        }

		/// <summary>
		/// OK event handler.
		/// </summary>
		private void butOK_Click(object sender, EventArgs e)
		{
			// Save returns false when a port check fails or the connection dialog is not
			// confirmed; the dialog then stays open with error texts on the failing combos and
			// Scales.Save is not called.
			if (Save())
			{
				// The scales are kept in the program's settings, which load them again.
				Scales.Save();
				// Setting DialogResult on a form shown with ShowDialog closes it and hands OK back
				// to the caller.
				DialogResult = DialogResult.OK;		
			}
		}

		/// <summary>
		/// Cancel event handler.
		/// </summary>
		private void butCancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		/// <summary>
		/// Switching scales reloads every control from the newly chosen scale, so values typed for
		/// the previous scale and not saved with OK are dropped; Scales.CurrentIndex changes at
		/// once, before OK or Cancel is pressed.
		/// </summary>
		private void cmbScales_ChangeCommitted(object sender, EventArgs e)
		{
			if (FormLoad)
			{
				return;
			}
			// SelectedIndex is -1 when nothing is chosen, which leaves the current scale in place.
			if (cmbScales.SelectedIndex > -1)
			{
                Scales.CurrentIndex = cmbScales.SelectedIndex;
				EditedScale = Scales.CurrentScale;
				ShowScale();
			}
		}

        /// <summary>
        /// Only the tolerance unit label follows the new unit; the numbers already in the maximum
        /// and tolerance boxes are not converted. For example, 2 shown with kg stays 2 after
        /// switching to g, and Save then treats it as 2 g.
        /// </summary>
        private void cmbMassUnits_ChangeCommitted(object sender, EventArgs e)
        {
		    if (FormLoad)
		    {
			    return;
		    }
            lblToleranceUnit.Text = cmbMassUnits.Text;
        }

        private void WSD9ScaleEditorForm_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

		/// <summary>
		/// Runs on every close, whether through OK, Cancel or the window's close box, so the
		/// position restored by LoadWindowPosition in Load is always the last one.
		/// </summary>
		private void WSD9ScaleEditorForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			Settings.SaveWindowPosition(this);
		}
		#endregion

		#region Functions.
		/// <summary>
		/// Replaces the designer's default texts with localized ones from this form's section. The
		/// scale-type label reads the lblScaleCurrent key, and the filling and draining filter unit
		/// labels are blanked rather than translated, so the designer word next to them does not
		/// appear.
		/// </summary>
		private void SetLanguage()
		{
            Text = GetText(HKeyFormTitle);
			lblScaleType.Text = GetText(HKeylblScaleCurrent);
            lblSacleAddress.Text = GetText(HKeylblSacleAddress);
            chkEnable.Text = GetText(HKeychkEnable);
			
            ighComSettings.Text = GetText(HKeyighComSettings);
            lblComPort.Text = GetText(HKeylblComPort);
			lblBaudRates.Text = GetText(HKeylblBaudRates);
			lblDataBits.Text = GetText(HKeylblDataBits);
			lblParity.Text = GetText(HKeylblParity);
			lblStopBits.Text = GetText(HKeylblStopBits);
			lblHandshake.Text = GetText(HKeylblHandshake);

            ighMeasurement.Text = GetText(HKeyighMeasurement);
            lblMaximum.Text = GetText(HKeylblMaximum);
		    lblStopLimit.Text = GetText(HKeylblStopLimit);
		    lblStopLimitUnit.Text = GetText(HKeylblStopLimitUnit);
		    lblFillingFilter.Text = GetText(HKeylblFillingFilter);
		    lblFillingFilterUnit.Text = String.Empty;
		    lblDrainingFilter.Text = GetText(HKeylblDrainingFilter);
		    lblDrainingFilterUnit.Text = String.Empty;
		    lblFilteringMode.Text = GetText(HKeylblFilteringMode);
		    lblRepeatMax.Text = GetText(HKeylblRepeatMax);
			lblRepeatMaxUnit.Text = GetText(HKeylblRepeatMaxUnit);
		    lblTolerance.Text = GetText(HKeylblTolerance);

            // Catch container group.
            catchContainerIGHeader.Text = GetText(HKeycatchContainerIGHeader);
            digitalOutILabel.Text = GetText(HKeydigitalOutILabel);
            digitalOutILabel.ToolTipText = GetText(HKeydigitalOutILabelTtip);
            digitalOutIComboBox.ToolTipText = GetText(HKeydigitalOutIComboBoxTtip);
            digitalOutLevelIComboBox.ToolTipText = GetText(HKeydigitalOutLevelIComboBoxTtip);
            emptyingTimeILabel.Text = GetText(HKeyemptyingTimeILabel);
            emptyingTimeILabel.ToolTipText = GetText(HKeyemptyingTimeILabelTtip);
            emptyingTimeINumericBox.ToolTipText = GetText(HKeyemptyingTimeINumericBoxTtip);
            emptyingTimeUnitILabel.Text = GetText(HKeyemptyingTimeUnitILabel);
            enableEmptyingICheckBox.Text = GetText(HKeyenableEmptyingICheckBox);

		    butOK.Text = GetText(HKeybutOK);
            butCancel.Text = GetText(HKeybutCancel);            
		}

        /// <summary>
        /// The three GetText variants differ only in the section used: one passed in, this form's
        /// section, or the shared application section.
        /// </summary>
        private string GetText(string section, string key)
        {
            return Localizer.GetText(section, key);
        }

        private string GetText(string key)
        {
            return Localizer.GetText(HSecForm, key);
        }

        private string GetTextApp(string key)
        {
            return Localizer.GetText(HSecApplication, key);
        }

        /// <summary>
        /// The thread culture is set from Settings.UICultureName before SetLanguage, so formatting
        /// on this thread follows the configured culture from then on; CultureInfo throws
        /// CultureNotFoundException for a name it does not know.
        /// </summary>
        private void ChangeTheme()
        {
            Settings.SetWindowTheme(this);
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(Settings.UICultureName);

            SetLanguage();
        }

        /// <summary>
        /// Copies EditedScale into the controls, converting stored values for display, and always
        /// returns true. Port combos are matched by option text, while units and filtering mode are
        /// selected by casting the enum to an index, which relies on the option order built in
        /// CreateMassUnits and CreateFilteringModeList.
        /// </summary>
        private bool ShowScale()
        {
            chkEnable.Checked = EditedScale.Enabled;
            // The combo position is taken to be Scales.CurrentIndex here, as in Save and the scale
            // handler, while CreateScaleList matched on scale.ID; both pick the same row when each
            // scale's ID equals its position in the collection.
            cmbScales.SelectedIndex = Scales.CurrentIndex;

            SelectCurrentIndex(cmbComPorts, EditedScale.PortName);
            SelectCurrentIndex(cmbBaudRates, EditedScale.BaudRate);
            SelectCurrentIndex(cmbDataBits, EditedScale.DataBits);
            SelectCurrentIndex(cmbParities, EditedScale.Parity);
            SelectCurrentIndex(cmbStopBits, EditedScale.StopBits);
            SelectCurrentIndex(cmbHandshakes, EditedScale.Handshake);
		    // Relies on the unit enum's numbering following the list "?", "g", "kg", "lb" from
		    // CreateMassUnits, indexes 0 to 3.
		    cmbMassUnits.SelectedIndex = (int)EditedScale.Unit;
            cmbFilteringMode.SelectedIndex = (int)EditedScale.FilteringMode;

            // Widens the designer's limit of 1000 to decimal.MaxValue, a pattern repeated for each
            // numeric box below; the value shown is the stored maximum converted by ConvertToUnit
            // into the selected unit.
            cmbMaximumUnit.Minimum = 0;
            cmbMaximumUnit.Maximum = decimal.MaxValue;
            cmbMaximumUnit.Increment = 100;
            cmbMaximumUnit.Value = (decimal)WSD9Calibration.ConvertToUnit(EditedScale.Maximum, EditedScale.Unit);

            inbStopLimit.Minimum = 0;
            inbStopLimit.Maximum = decimal.MaxValue;
            inbStopLimit.Increment = 5; // 5% of maximum.
            // StopLimit is held as a fraction and shown as a percentage: 0.85 is displayed as 85,
            // and Save divides by 100 again.
            inbStopLimit.Value = (decimal)(EditedScale.StopLimit * 100);

            inbFillingFilter.Minimum = 0;
            inbFillingFilter.Maximum = decimal.MaxValue;
            inbFillingFilter.Increment = 1;
            inbFillingFilter.Value = (decimal)EditedScale.FillingFilter;

            inbDrainingFilter.Minimum = 0;
            inbDrainingFilter.Maximum = decimal.MaxValue;
            inbDrainingFilter.Increment = 1;
            inbDrainingFilter.Value = (decimal)EditedScale.DrainingFilter;

            inbRepeatMax.Minimum = 0;
            inbRepeatMax.Maximum = decimal.MaxValue;
            inbRepeatMax.Increment = 1;
            inbRepeatMax.Value = (decimal)EditedScale.RepeatMax;

            inbTolerance.Minimum = 0;
            inbTolerance.Maximum = decimal.MaxValue;
            // Steps of one thousandth, matching the three decimal places the designer gave this
            // box.
            inbTolerance.Increment = decimal.One / 1000;
            inbTolerance.Value = (decimal)WSD9Calibration.ConvertToUnit(EditedScale.Tolerance, EditedScale.Unit);

            inbSacleAddress.Minimum = 0;
            inbSacleAddress.Maximum = decimal.MaxValue;
            // Zero decimal places keep the address whole, and Save casts it to int.
            inbSacleAddress.DecimalPlaces = 0;
            inbSacleAddress.Increment = 1;
            inbSacleAddress.Value = (decimal)EditedScale.ScaleAddress;

            // Tolerance is displayed in the unit selected above, so its label copies that unit's
            // text.
            lblToleranceUnit.Text = cmbMassUnits.Text;

            // The catch-container group is filled and shown only for automated tests; otherwise it
            // is collapsed, disabled and hidden. The stored output number is 1-based and the combo
            // index 0-based, so output 3 selects index 2.
            if (AutomatedTest)
            {
                // Digital out option.
                digitalOutIComboBox.SelectedIndex = EditedScale.EmptyingDigitalOut - 1;

                // Digital out level option.
                if (EditedScale.EmptyingLevel == 1)
                {
                    // Level 1 is the High option at index 0 and level 0 the Low option at index 1,
                    // following CreateControlLevelList; any other stored level falls back to High.
                    digitalOutLevelIComboBox.SelectedIndex = 0;
                }
                else if (EditedScale.EmptyingLevel == 0)
                {
                    digitalOutLevelIComboBox.SelectedIndex = 1;
                }
                else
                {
                    digitalOutLevelIComboBox.SelectedIndex = 0;
                }
                
                emptyingTimeINumericBox.Minimum = 0;
                emptyingTimeINumericBox.Maximum = decimal.MaxValue;
                // Whole seconds only here, though the designer gave the box three decimal places;
                // Save stores the value as a double.
                emptyingTimeINumericBox.DecimalPlaces = 0;
                emptyingTimeINumericBox.Increment = 1;
                emptyingTimeINumericBox.Value = (decimal)EditedScale.EmptyingTime;

                enableEmptyingICheckBox.Checked = EditedScale.EnableAutomatedEmptying;

                catchContainerIGHeader.Collapsed = false;
                catchContainerIGHeader.Enabled = true;
                catchContainerIGHeader.Visibility = C1.Win.C1InputPanel.Visibility.Visible;
            }
            else
            {
                catchContainerIGHeader.Collapsed = true;
                catchContainerIGHeader.Enabled = false;
                catchContainerIGHeader.Visibility = C1.Win.C1InputPanel.Visibility.Collapsed;
            }

            return true;
	    }

        /// <summary>
        /// Selects the first option whose text equals value exactly, with case counting; when none
        /// matches, the combo keeps its current selection.
        /// </summary>
        private void SelectCurrentIndex(InputComboBox comboBox, string value)
        {
            int indexInc = 0;
            foreach (InputOption inputOption in comboBox.Items)
            {
                if (inputOption.Text.Equals(value))
                {
                    comboBox.SelectedIndex = indexInc;
                    return;
                }
                indexInc++;
            }
        }

        /// <summary>
        /// Compares value with WSD9Utility.lsCInt applied to each option text; as above, no match
        /// leaves the selection unchanged.
        /// </summary>
        private void SelectCurrentIndex(InputComboBox comboBox, int value)
        {
            int indexInc = 0;
            foreach (InputOption inputOption in comboBox.Items)
            {
                if (WSD9Utility.lsCInt(inputOption.Text) == value)
                {
                    comboBox.SelectedIndex = indexInc;
                    return;
                }
                indexInc++;
            }
        }

        /// <summary>
        /// Parses each option text case-insensitively with Enum.Parse, which throws
        /// ArgumentException for text that names no member; these lists are built from
        /// Enum.GetNames, so each of their texts parses.
        /// </summary>
        private void SelectCurrentIndex(InputComboBox comboBox, Parity value)
        {
            int indexInc = 0;
            foreach (InputOption inputOption in comboBox.Items)
            {
                var comPortValue = Enum.Parse(typeof(Parity), inputOption.Text, true);
                if (comPortValue != null)
                {
                    var e = (Parity)comPortValue;
                    if (e == value)
                    {
                        comboBox.SelectedIndex = indexInc;
                        return;
                    }
                }

                indexInc++;
            }
        }

        /// <summary>
        /// Same search as the Parity variant, over StopBits names.
        /// </summary>
        private void SelectCurrentIndex(InputComboBox comboBox, StopBits value)
        {
            int indexInc = 0;
            foreach (InputOption inputOption in comboBox.Items)
            {
                var comPortValue = Enum.Parse(typeof(StopBits), inputOption.Text, true);
                if (comPortValue != null)
                {
                    var e = (StopBits)comPortValue;
                    if (e == value)
                    {
                        comboBox.SelectedIndex = indexInc;
                        return;
                    }
                }

                indexInc++;
            }
        }

        /// <summary>
        /// Same search as the Parity variant, over Handshake names.
        /// </summary>
        private void SelectCurrentIndex(InputComboBox comboBox, Handshake value)
        {
            int indexInc = 0;
            foreach (InputOption inputOption in comboBox.Items)
            {
                var comPortValue = Enum.Parse(typeof(Handshake), inputOption.Text, true);
                if (comPortValue != null)
                {
                    var e = (Handshake)comPortValue;
                    if (e == value)
                    {
                        comboBox.SelectedIndex = indexInc;
                        return;
                    }
                }

                indexInc++;
            }
        }

        /// <summary>
        /// Builds the four unit options; an option's position is its ScaleUnitEnum value, which
        /// ShowScale and Save rely on when casting between them. The stored unit is preselected
        /// here already, before Load runs.
        /// </summary>
        private bool CreateMassUnits(InputComboBox comboBox)
        {
            List<string> acceptedUnits = new List<string>()
			{
                "?",
				"g",
				"kg",
				"lb",
			};
            comboBox.Items.Clear();
			foreach (var unit in acceptedUnits)
			{
				var inputOption = new InputOption(unit);
			    inputOption.Tag = unit;
				comboBox.Items.Add(inputOption);
				inputOption = null;				
			}

		    comboBox.SelectedIndex = (int) EditedScale.Unit;
            return true;
        }

        /// <summary>
        /// Adds one option per scale with the scale object as Tag; the row whose scale.ID equals
        /// Scales.CurrentIndex is selected, else the first row, and an empty collection leaves
        /// nothing selected. Any exception is shown in a message box and reported as false.
        /// </summary>
        private bool CreateScaleList(InputComboBox comboBox)
        {
            bool bRetVal = false;
            try
            {
                int comboIndex = -1;
                int idx = 0;
                comboBox.Items.Clear();
                foreach (var scale in this.Scales)
                {
                    var inputOption = new InputOption(scale.Name);
                    inputOption.Tag = scale;
                    if (scale.ID == Scales.CurrentIndex)
                    {
                        comboIndex = idx;
                    }
                    comboBox.Items.Add(inputOption);
                    inputOption = null;
                    idx++;
                }
                if (comboIndex > -1)
                {
                    comboBox.SelectedIndex = comboIndex;
                }
                else if (comboBox.Items.Count > 0)
                {
                    comboBox.SelectedIndex = 0;
                }
                bRetVal = true;
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show(this, 
                    e.Message, 
                    System.Windows.Forms.Application.ProductName, 
                    System.Windows.Forms.MessageBoxButtons.OK, 
                    System.Windows.Forms.MessageBoxIcon.Hand);
                bRetVal = false;
            }
            return bRetVal;
        }

        /// <summary>
        /// Lists the serial ports present on this machine, sorted with the default string comparer,
        /// so COM10 comes before COM2. A stored port that is no longer present is replaced by the
        /// first port; with no ports nothing is selected and Save marks the combo as required.
        /// </summary>
        private bool CreateComPortList(InputComboBox comboBox)
        {
            bool bRetVal = false;
            try
            {
                var ports = System.IO.Ports.SerialPort.GetPortNames().OrderBy(comPort => comPort);
                ComPorts = ports.ToList();
                int comboIndex = -1;
                int idx = 0;
                comboBox.Items.Clear();
                foreach (var port in ComPorts)
                {
                    var inputOption = new InputOption(port);
                    inputOption.Tag = port;
                    if (port.Equals(EditedScale.PortName))
                    {
                        comboIndex = idx;
                    }
                    comboBox.Items.Add(inputOption);
                    inputOption = null;
                    idx++;
                }
                if (comboIndex > -1)
                {
                    comboBox.SelectedIndex = comboIndex;
                }
                else if (ComPorts.Count > 0)
                {
                    comboBox.SelectedIndex = 0;
                }
                bRetVal = true;
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show(this, 
                    e.Message, 
                    System.Windows.Forms.Application.ProductName, 
                    System.Windows.Forms.MessageBoxButtons.OK, 
                    System.Windows.Forms.MessageBoxIcon.Hand);
                bRetVal = false;
            }
            return bRetVal;
        }

        /// <summary>
        /// Fixed set of rates, also passed to the connection dialog; a stored rate outside it, such
        /// as 115200, preselects the first entry, 1200.
        /// </summary>
        private bool CreateBaudRateList(InputComboBox comboBox)
        {
            bool bRetVal = false;

            BaudRates = new List<int>()
            {
                1200,
                2400,
                4800,
                9600,
                19200,
                38400
            };

            int comboIndex = -1;
            int idx = 0;
            comboBox.Items.Clear();
            foreach (var baudRate in BaudRates)
            {
                var inputOption = new InputOption(baudRate.ToString());
                inputOption.Tag = baudRate;
                if (baudRate == EditedScale.BaudRate)
                {
                    comboIndex = idx;
                }
                comboBox.Items.Add(inputOption);
                idx++;
                inputOption = null;
            }
            if (comboIndex > -1)
            {
                comboBox.SelectedIndex = comboIndex;
            }
            else
            {
                comboBox.SelectedIndex = 0;
            }

            return bRetVal;
        }

        /// <summary>
        /// Only 7 and 8 are offered; any other stored value preselects 7.
        /// </summary>
        private bool CreateDataBitsList(InputComboBox comboBox)
        {
            bool bRetVal = false;

            int[] dataBits = new int[] { 7, 8 };

            int comboIndex = -1;
            int idx = 0;
            comboBox.Items.Clear();
            foreach (var dataBit in dataBits)
            {
                var inputOption = new InputOption(dataBit.ToString());
                inputOption.Tag = dataBit;
                if (dataBit == EditedScale.DataBits)
                {
                    comboIndex = idx;
                }
                comboBox.Items.Add(inputOption);
                idx++;
                inputOption = null;
            }
            if (comboIndex > -1)
            {
                comboBox.SelectedIndex = comboIndex;
            }
            else
            {
                comboBox.SelectedIndex = 0;
            }

            return bRetVal;
        }

        /// <summary>
        /// Option texts are the Parity member names; Enum.GetNames returns them in value order, and
        /// Parity numbers its members 0 to 4 without gaps, so position idx equals the numeric value
        /// compared here.
        /// </summary>
        private bool CreateParityList(InputComboBox comboBox)
        {
            bool bRetVal = false;

            string[] parities = Enum.GetNames(typeof(Parity));

            int comboIndex = -1;
            int idx = 0;
            comboBox.Items.Clear();
            foreach (var parity in parities)
            {
                var inputOption = new InputOption(parity);
                inputOption.Tag = (Handshake)idx;
                if (idx == (int)EditedScale.Parity)
                {
                    comboIndex = idx;
                }
                comboBox.Items.Add(inputOption);
                idx++;
                inputOption = null;
            }
            if (comboIndex > -1)
            {
                comboBox.SelectedIndex = comboIndex;
            }
            else
            {
                comboBox.SelectedIndex = 0;
            }

            return bRetVal;
        }

        /// <summary>
        /// Same position-equals-value matching as the parity list, over the StopBits names None,
        /// One, Two and OnePointFive, numbered 0 to 3.
        /// </summary>
        private bool CreateStopBitsList(InputComboBox comboBox)
        {
            bool bRetVal = false;

            string[] stopBits = Enum.GetNames(typeof(StopBits));

            int comboIndex = -1;
            int idx = 0;
            comboBox.Items.Clear();
            foreach (var stopBit in stopBits)
            {
                var inputOption = new InputOption(stopBit);
                inputOption.Tag = (StopBits)idx;
                if (idx == (int)EditedScale.StopBits)
                {
                    comboIndex = idx;
                }
                comboBox.Items.Add(inputOption);
                idx++;
                inputOption = null;
            }
            if (comboIndex > -1)
            {
                comboBox.SelectedIndex = comboIndex;
            }
            else
            {
                comboBox.SelectedIndex = 0;
            }

            return bRetVal;
        }

        /// <summary>
        /// Same position-equals-value matching over the Handshake names, numbered 0 to 3.
        /// </summary>
        private bool CreateHandshakeList(InputComboBox comboBox)
        {
            bool bRetVal = false;

            string[] handshakes = Enum.GetNames(typeof(Handshake));

            int comboIndex = -1;
            int idx = 0;
            comboBox.Items.Clear();
            foreach (var handshake in handshakes)
            {
                var inputOption = new InputOption(handshake);
                inputOption.Tag = (Handshake)idx;
                if (idx == (int)EditedScale.Handshake)
                {
                    comboIndex = idx;
                }
                comboBox.Items.Add(inputOption);
                idx++;
                inputOption = null;
            }
            if (comboIndex > -1)
            {
                comboBox.SelectedIndex = comboIndex;
            }
            else
            {
                comboBox.SelectedIndex = 0;
            }

            return bRetVal;
        }

        /// <summary>
        /// ShowScale and Save cast between ScaleFilteringModes and the combo index, so Range is
        /// placed first and Slope second to line up with those casts. No option is preselected
        /// here; ShowScale does that.
        /// </summary>
        private bool CreateFilteringModeList(InputComboBox comboBox)
        {
            comboBox.Items.Clear();
            var inputOption = new InputOption(GetText(HKeytxtlblFilteringModeRange));
            inputOption.Tag = ScaleFilteringModes.Range;   
            comboBox.Items.Add(inputOption);
            inputOption = null;

            inputOption = new InputOption(GetText(HKeytxtlblFilteringModeSlope));
            inputOption.Tag = ScaleFilteringModes.Slope;
            comboBox.Items.Add(inputOption);            
            inputOption = null;

            return true;
        }

        /// <summary>
        /// Four outputs numbered 1 to 4 with the number as Tag; index i-1 holds output i, the
        /// offset that ShowScale and Save apply. Returns true only when exactly four options were
        /// added.
        /// </summary>
        private bool CreateEmptyingValveControlList(InputComboBox comboBox)
        {
            
            comboBox.Items.Clear();
            for (int i = 1; i < 5; i++)
            {
                var inputOption = new InputOption(String.Format(GetText(HKeydigitalOutputIOption), i));
                inputOption.Tag = i;
                comboBox.Items.Add(inputOption);
                inputOption = null;
            }
            return comboBox.Items.Count == 4;
        }

        /// <summary>
        /// High carries Tag 1 at index 0 and Low carries Tag 0 at index 1; Save stores the Tag,
        /// while ShowScale maps the stored level back to an index.
        /// </summary>
        private bool CreateControlLevelList(InputComboBox comboBox)
        {
            comboBox.Items.Clear();            
            InputOption optionHigh = new InputOption(GetText(HKeydigitalOutLevelHighIOption));
            optionHigh.Tag = 1;
            comboBox.Items.Add(optionHigh);
            optionHigh = null;

            InputOption optionLow = new InputOption(GetText(HKeydigitalOutLevelLowIOption));
            optionLow.Tag = 0;
            comboBox.Items.Add(optionLow);
            optionLow = null;

            return true;
        }

        /// <summary>
        /// Validates the form and writes it into the current scale object. It returns false when
        /// any port setting is not selected or not parsable, and when step 3 runs for an enabled
        /// scale its result is the connection dialog's. Values are written to the scale as each
        /// check passes, so a failed Save can leave the in-memory scale partly updated, though
        /// butOK_Click then skips Scales.Save.
        /// </summary>
        private bool Save()
        {
            bool bRetVal = true;
            InputOption inputOption = null;

            // Validate user's input is valid.
            if (cmbScales.SelectedIndex < 0)
            {
                return false;   // Shouldn't happen.
            }
            
            // Re-reads the selected scale so the values go into the scale the combo shows.
            Scales.CurrentIndex = cmbScales.SelectedIndex;
            EditedScale = Scales.CurrentScale;

            // save selected scale address no.
            EditedScale.ScaleAddress = (int) inbSacleAddress.Value;

            #region Step 1. Validate communcation port settings.
            // Each port check either copies the choice into the scale or sets the required-field
            // error on that combo and marks failure; the checks go on after a failure so every
            // faulty combo gets its error text at once.
            if (cmbComPorts.SelectedItem != null)
            {
                // The chosen text is stored as the port name, which SelectCurrentIndex later
                // matches exactly.
                inputOption = cmbComPorts.SelectedItem as InputOption;
                EditedScale.PortName = inputOption.Text;
            }
            else
            {
                bRetVal = false;
                cmbComPorts.ErrorText = GetText(HKeymsgRequiredField);
            }

            if (cmbBaudRates.SelectedItem != null)
            {
                inputOption = cmbBaudRates.SelectedItem as InputOption;
                EditedScale.BaudRate = WSD9Utility.lsCInt(inputOption.Text);
            }
            else
            {
                bRetVal = false;
                cmbBaudRates.ErrorText = GetText(HKeymsgRequiredField);
            }

            if (cmbDataBits.SelectedItem != null)
            {
                inputOption = cmbDataBits.SelectedItem as InputOption;
                EditedScale.DataBits = WSD9Utility.lsCInt(inputOption.Text);
            }
            else
            {
                bRetVal = false;
                cmbDataBits.ErrorText = GetText(HKeymsgRequiredField);
            }

            if (cmbParities.SelectedItem != null)
            {
                // Enum.Parse throws on text that names no Parity member; the catch turns that into
                // the required-field error instead of letting the exception escape.
                try
                {
                    inputOption = cmbParities.SelectedItem as InputOption;
                    var comPortValue = Enum.Parse(typeof(Parity), inputOption.Text, true);
                    if (comPortValue != null)
                    {
                        EditedScale.Parity = (Parity)comPortValue;
                    }
                }
                catch
                {
                    bRetVal = false;
                    cmbParities.ErrorText = GetText(HKeymsgRequiredField);
                }
            }
            else
            {
                bRetVal = false;
                cmbParities.ErrorText = GetText(HKeymsgRequiredField);
            }

            if (cmbStopBits.SelectedItem != null)
            {
                // Same parse-and-catch handling as parity, for StopBits.
                try
                {
                    inputOption = cmbStopBits.SelectedItem as InputOption;
                    var comPortValue = Enum.Parse(typeof(StopBits), inputOption.Text, true);
                    if (comPortValue != null)
                    {
                        EditedScale.StopBits = (StopBits)comPortValue;
                    }
                }
                catch
                {
                    bRetVal = false;
                    cmbStopBits.ErrorText = GetText(HKeymsgRequiredField);
                }
            }
            else
            {
                bRetVal = false;
                cmbStopBits.ErrorText = GetText(HKeymsgRequiredField);
            }

            if (cmbHandshakes.SelectedItem != null)
            {
                // Same parse-and-catch handling as parity, for Handshake.
                try
                {
                    inputOption = cmbHandshakes.SelectedItem as InputOption;
                    var comPortValue = Enum.Parse(typeof(Handshake), inputOption.Text, true);
                    if (comPortValue != null)
                    {
                        EditedScale.Handshake = (Handshake)comPortValue;
                    }
                }
                catch
                {
                    bRetVal = false;
                    cmbHandshakes.ErrorText = GetText(HKeymsgRequiredField);
                }
            }
            else
            {
                bRetVal = false;
                cmbHandshakes.ErrorText = GetText(HKeymsgRequiredField);
            }
            #endregion

            #region Step 2. Validate rest of settings.
            // The remaining settings and the connection check are handled only when every port
            // setting passed and a unit is selected.
            if (bRetVal && cmbMassUnits.SelectedIndex > -1)
            {
            EditedScale.Unit = (ScaleUnitEnum)cmbMassUnits.SelectedIndex;
            EditedScale.Enabled = chkEnable.Checked;
		    // 85 in the box becomes a StopLimit of 0.85.
		    EditedScale.StopLimit = (double) inbStopLimit.Value / 100; // Percentage of maximum.
            // The (int) casts drop any fraction and throw OverflowException for values beyond
            // int's range.
            EditedScale.RepeatMax = (int) inbRepeatMax.Value;
            EditedScale.FillingFilter = (int)inbFillingFilter.Value;
            // SameMassCount receives the filling-filter value as well, so the two stay equal after
            // each save.
            EditedScale.SameMassCount = (int) inbFillingFilter.Value;
            EditedScale.DrainingFilter = (int)inbDrainingFilter.Value;
            if (cmbFilteringMode.SelectedIndex < 0) // Uninitialized or unknown.
            {
                EditedScale.FilteringMode = ScaleFilteringModes.Range;                
            }
            else
            {
                EditedScale.FilteringMode = (ScaleFilteringModes) cmbFilteringMode.SelectedIndex;                
            }
            // Maximum and tolerance are entered in the selected unit and stored as
            // ConvertToKilogram returns them, the counterpart of the ConvertToUnit calls in
            // ShowScale.
            EditedScale.Maximum = WSD9Calibration.ConvertToKilogram((double)cmbMaximumUnit.Value, EditedScale.Unit);
            EditedScale.Tolerance = WSD9Calibration.ConvertToKilogram((double)inbTolerance.Value, EditedScale.Unit);

		    InputOption comboBoxContent = null;
            // Emptying settings are written only for automated tests, and each field is assigned
            // only when it differs from the control. The output is stored 1-based: index 2 becomes
            // output 3.
            if (AutomatedTest)
            {
                // Digital out option.
                if (EditedScale.EmptyingDigitalOut != digitalOutIComboBox.SelectedIndex + 1)
                {
                    EditedScale.EmptyingDigitalOut = (digitalOutIComboBox.SelectedIndex + 1);
                }
                // Digital out level option.
                comboBoxContent = digitalOutLevelIComboBox.SelectedItem as InputOption;
                // The level comes from the option's Tag, 1 for High and 0 for Low.
                if (EditedScale.EmptyingLevel != (int)comboBoxContent.Tag)
                {
                    EditedScale.EmptyingLevel = (int)comboBoxContent.Tag;
                }
                // Emptying time settings.
                if (EditedScale.EmptyingTime != ((double)emptyingTimeINumericBox.Value))
                {
                    EditedScale.EmptyingTime = (double) emptyingTimeINumericBox.Value;
                }
                if (EditedScale.EnableAutomatedEmptying != enableEmptyingICheckBox.Checked)
                {
                    EditedScale.EnableAutomatedEmptying = enableEmptyingICheckBox.Checked;
                }
            }

		    #region Step 3. Check the connection to an enabled scale.
            // For an enabled scale the connection dialog decides the result, replacing the true
            // kept from step 1; a disabled scale is saved without that check.
            if (EditedScale.Enabled)
            {
                bRetVal = ShowAutoConnectForm();
            }
            #endregion 
            }
            #endregion
            return bRetVal;
        }

        /// <summary>
        /// Opens WSD9ScaleConnectForm modally over this form with the edited scale and the port and
        /// baud-rate lists, and returns true only when it closes with OK; Close is called on it
        /// after ShowDialog returns.
        /// </summary>
        private bool ShowAutoConnectForm()
        {
            bool bRetVal = false;

            Form connectForm = new WSD9ScaleConnectForm(EditedScale, Localizer, Settings, ComPorts, BaudRates);

            if (connectForm.ShowDialog(this) == DialogResult.OK)
            {
                bRetVal = true;
            }
            connectForm.Close();

            return bRetVal;
        }
        #endregion
    }
}
