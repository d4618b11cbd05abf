using System;
using System.Collections.Generic;
using System.Linq;
using System.IO.Ports;
using System.Windows.Forms;
using System.Threading;
using System.Data;
using System.Globalization;

using TelsaVan;
using SolsaVio;
using C1.Framework;
using C1.Win.C1InputPanel;
using C1.Win.C1Ribbon;

namespace BrivaNo.Functions.Calibrator.Scales
{
	/// <summary>
	/// WSD9ScaleTareForm Class
	/// </summary>
	public partial class WSD9ScaleTareForm : ChildRibbonForm
	{
		#region Constants

		//Html messagebox setup section tags for application buttons
		private const string HSecApplication = "Application";
		/// <summary>
		/// This key supplies localized button captions for every HtmlMessageBox on this form.
		/// </summary>
		private const string HKeybutMsgBoxButtonNames = "butMsgBoxButtonNames";

		//Html section tag for localized strings for this form
		private const string HSecForm = "WSD9ScaleTareForm";

		//Html tag/value pair keys for localized strings for this form
		private const string HKeyFormTitle = "formTitle";
		private const string HKeybutOK = "butOK";
		private const string HKeybutCancel = "butCancel";
		private const string HKeylblScaleType = "lblScaleType";
		private const string HKeylblWeight = "lblWeight";
		private const string HKeylblTareWeight = "lblTareWeight";
		private const string HKeymsgIsContainerEmpty = "msgIsContainerEmpty";
		private const string HKeymsgNoReplayFromScale = "msgNoReplayFromScale";
		private const string HKeymsgReadingScaleProgress = "msgReadingScaleProgress";
		private const string HKeymsgReadingScale = "msgReadingScale";
		private const string HKeymsgReadingScaleComplete = "msgReadingScaleComplete";
		private const string HKeymsgReadingScaleCompleteNotStable = "msgReadingScaleCompleteNotStable";
		private const string HKeymsgIdle = "msgIdle";
		private const string HKeyighTare = "ighTare";
		private const string HKeyighComStatus = "ighComStatus";
		private const string HKeymsgScaleTared = "msgScaleTared";
		private const string HKeymsgScaleTaredFailed = "msgScaleTaredFailed";

		/// <summary>
		/// Done closes the dialog with OK, Retry re-enables taring, and Cancel closes the dialog
		/// with Cancel.
		/// </summary>
		private enum TaringEnum
		{
			Done,
			Retry,
			Cancel,
		}

		#endregion

		#region Constructor

		/// <summary>
		/// WSD9ScaleTareForm Constructor
		/// </summary>
		/// <param name="scale">IWSD9Scale</param>
		/// <param name="localizer">WSD9Localizer</param>
		/// <param name="settings">WSD9Settings</param>
		public WSD9ScaleTareForm(IWSD9Scale scale, 
								WSD9Localizer localizer, 
								WSD9Settings settings)
			: base()
		{
			InitializeComponent();

			// set the initial values of all private variables
			//
			if (scale != null)
			{
				CurrentScale = scale;
				// Scales is taken from the given scale's Parent and is left unset when no scale is
				// passed.
				Scales = scale.Parent;
			}
			Localizer = localizer;
			Settings = settings;
		} // End of WSD9ScaleTareForm() Constructor

		#endregion

		#region Events

		/// <summary>
		/// Form load event
		/// </summary>
		/// <param name="sender">object</param>
		/// <param name="e">EventArgs</param>
		private void WSD9ScaleTareForm_Load(object sender, EventArgs e)
		{
			// Theme, culture and texts are set before Start so status messages and formatting are
			// in place when readings arrive.
			ChangeTheme();
			Start();
		} // End of WSD9ScaleTareForm_Load() Event

		/// <summary>
		/// Form close event
		/// </summary>
		/// <param name="sender">object</param>
		/// <param name="e">FormClosingEventArgs</param>
		private void WSD9ScaleTareForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Aborting stops outstanding scale commands so their callbacks do not keep driving
			// this dialog after it closes.
			if (CurrentScale != null)
			{
				// Cancel communication with the scale
				//
				CurrentScale.Abort();
			}
		} // End of WSD9ScaleTareForm_FormClosing() Event

		#endregion

		#region Methods

		/// <summary>
		/// Sets the form's texts in the localizer's current language
		/// </summary>
		private void SetLanguage()
		{
			Text = GetText(HKeyFormTitle);
			lblScaleType.Text = string.Format(GetText(HKeylblScaleType), CurrentScale.Name);
			string massUnitName = CurrentScale.GetMassUnitName();

			butOK.Text = GetText(HKeybutOK);
			butCancel.Text = GetText(HKeybutCancel);
			ighTare.Text = GetText(HKeyighTare);
			ighComStatus.Text = GetText(HKeyighComStatus);

			lblScaleInfo.Text = GetText(HKeymsgIdle);

			lblWeight.Text = GetText(HKeylblWeight);
			lblWeightUnit.Text = massUnitName;
			lblTareWeight.Text = GetText(HKeylblTareWeight);
			lblTareWeightUnit.Text = massUnitName;
		} // End of SetLanguage() Method

		/// <summary>
		/// Get text from Localizer
		/// </summary>
		/// <param name="section">string</param>
		/// <param name="key">string</param>
		private string GetText(string section, string key)
		{
			return Localizer.GetText(section, key);
		} // End of GetText() Method

		/// <summary>
		/// Get text from Localizer - Form Section
		/// </summary>
		/// <param name="key">string</param>
		private string GetText(string key)
		{
			return Localizer.GetText(HSecForm, key);
		} // End of GetText() Method

		/// <summary>
		/// Get text from Localizer - Application Section
		/// </summary>
		/// <param name="key">string</param>
		private string GetTextApp(string key)
		{
			return Localizer.GetText(HSecApplication, key);
		} // End of GetTextApp() Method

		/// <summary>
		/// Change the form's visual theme
		/// </summary>
		private void ChangeTheme()
		{
			Settings.SetWindowTheme(this);
			// The UI culture is applied before SetLanguage and before any F3 formatting, so mass
			// values use that culture's decimal separator.
			Thread.CurrentThread.CurrentCulture = new CultureInfo(Settings.UICultureName);
			SetLanguage();
		} // End of ChangeTheme() Method

		/// <summary>
		/// Start up of the form
		/// </summary>
		private void Start()
		{
			ResetProgressBar();
			// The read is asynchronous. The tare box shows the stored TareMass at once, before the
			// scale answers.
			CurrentScale.SendCommand(ScaleCommandsEnum.ReadCommand, OnReadScaleComplete);
			// show the tare mass in the tare weight box
			txtTareWeight.Text = CurrentScale.TareMass.ToString("F3");
		} // End of Start() Method

		/// <summary>
		/// Process the communication command complete event
		/// </summary>
		/// <param name="sender">object</param>
		/// <param name="e">ScaleAsyncCommEventAgs</param>
		void OnReadScaleComplete(object sender, ScaleAsyncCommEventAgs e)
		{
			// The scale answers asynchronously, possibly after the dialog was closed and disposed.
			if (this.IsDisposed)
			{
				return;
			}

			if (e.State == ScaleComStateEnum.Ok)
			{
				// show the mass in the weight box
				txtWeight.Text = CurrentScale.Mass.ToString("F3");

                //Check weight on the scale
                if (CurrentScale.Mass > CurrentScale.Maximum * 0.1)
                {
                    // A reading above a tenth of the scale's Maximum is taken as a container
                    // possibly left on the scale. For example, Maximum 200 warns above 20. This is
                    // only a warning; the tare read below still runs after the user closes it.
                    HtmlMessageBox hmsg = new HtmlMessageBox(GetTextApp(HKeybutMsgBoxButtonNames));
                    string msgString = string.Format(GetText(HKeymsgIsContainerEmpty), string.Format("{0} {1}", txtWeight.Text, CurrentScale.GetMassUnitName()));
                    hmsg.Show(this,
                              msgString,
                              Application.ProductName,
                              MessageBoxButtons.OK,
                              MessageBoxIcon.Warning);
                }

				// read the tare mass from the scale
				ReadTareMassFromScale();
			}
			else
			{
				HtmlMessageBox hmsg = new HtmlMessageBox(GetTextApp(HKeybutMsgBoxButtonNames));
				string msgString = string.Format(GetText(HKeymsgNoReplayFromScale),
													CurrentScale.Name,
													CurrentScale.GetComSettings(false));
				DialogResult dlgResult = hmsg.Show(this,
												   msgString,
												   Application.ProductName,
												   MessageBoxButtons.YesNo,
												   MessageBoxIcon.Warning);

				// The connection dialog is shown only after the user answers Yes. The read is
				// retried only if that dialog returns OK. The retry re-enters this same callback,
				// so the prompt repeats until the scale answers or the user declines.
				if ((dlgResult == DialogResult.Yes) && (ShowAutoConnectForm() == true))
				{
                    CurrentScale.SendCommand(ScaleCommandsEnum.ReadCommand, OnReadScaleComplete);
				}
				hmsg.Close();

				lblScaleInfo.Text = string.Empty;
			}
		} // End of OnReadScaleComplete() Method

		/// <summary>
		/// Read the tare mass from the scale
		/// Called from OnReadScaleComplete() Method
		/// </summary>
		private bool ReadTareMassFromScale()
		{
			bool success = false;

            if (CurrentScale == null && CurrentScale.Enabled)
            {
                return success;
            }

			lblScaleInfo.Visibility = C1.Win.C1InputPanel.Visibility.Visible;
			lblScaleInfo.Text = GetText(HKeymsgReadingScale);
			// The weight box is cleared so it shows only values from the new stable read.
			txtWeight.Text = string.Empty;
			ResetProgressBar();

			// Add update notification handler
			//
			CurrentScale.OnGetMassUpdate += CurrentScale_OnGetTareMassUpdate;

			// Get the tare mass
			//
			success = CurrentScale.GetMass(OnTareMassReadComplete);

			return success;
		} // End of ReadTareMassFromScale() Method

		/// <summary>
		/// Process the update get mass results event
		/// </summary>
		/// <param name="sender">object</param>
		/// <param name="e">ScaleGetMassEventAgs</param>
		void CurrentScale_OnGetTareMassUpdate(object sender, ScaleGetMassEventAgs e)
		{
			if (this.IsDisposed)
			{
				return;
			}

			// show the mass in the weight box
			txtWeight.Text = CurrentScale.Mass.ToString("F3");
			// The progress value is the sample count divided by RepeatMax, computed in double. For
			// example, 5 samples with RepeatMax 10 gives 0.5. The localized format string decides
			// how this fraction is shown.
			lblScaleInfo.Text = string.Format(GetText(HKeymsgReadingScaleProgress), (double)e.StabiltyResults.Statistics.StatisticsY.Samples.Count / CurrentScale.RepeatMax);
			pbarReadProgress.Visibility = C1.Win.C1InputPanel.Visibility.Visible;
			pbarReadProgress.PerformStep();
		} // End of CurrentScale_OnGetTareMassUpdate() Event

        /// <summary>
        /// Process the get mass complete event
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">ScaleGetMassEventAgs</param>
        private void OnTareMassReadComplete(object sender, ScaleGetMassEventAgs e)
        {
            if (this.IsDisposed)
            {
                return;
            }

            // Remove update notification handler
            //
            CurrentScale.OnGetMassUpdate -= CurrentScale_OnGetTareMassUpdate;

            // is the scale still connected
            //
            if (e.State == ScaleComStateEnum.Ok)
            {
                // show the mass in the weight box
                txtWeight.Text = string.Format("{0:F3}", e.StabiltyResults.Value);
                pbarReadProgress.PerformStep();

                switch (e.StabiltyResults.State)
                {
                    // Executing leaves the tare box empty and sends no command. Only the Ok states
                    // move the sequence on.
                    case ScaleStabilityStateEnum.Executing:
                        lblScaleInfo.Visibility = C1.Win.C1InputPanel.Visibility.Visible;
                        pbarReadProgress.Visibility = C1.Win.C1InputPanel.Visibility.Visible;
                        lblScaleInfo.Text = GetText(HKeymsgReadingScale);
                        txtTareWeight.Text = string.Empty;
                        break;
                    case ScaleStabilityStateEnum.Ok:
                        lblScaleInfo.Visibility = C1.Win.C1InputPanel.Visibility.Visible;
                        pbarReadProgress.Visibility = C1.Win.C1InputPanel.Visibility.Hidden;
                        lblScaleInfo.Text = GetText(HKeymsgReadingScaleComplete);
                        txtTareWeight.Text = string.Format("{0:F3}", e.StabiltyResults.Value);
                        // Ok and OkButNotStable both store the measured value as TareMass and go
                        // on to send the tare command. An unstable result is reported with its
                        // range but does not stop taring.
                        CurrentScale.TareMass = e.StabiltyResults.Value;
                        SendTareCommand();
                        break;
                    case ScaleStabilityStateEnum.OkButNotStable:
                        lblScaleInfo.Visibility = C1.Win.C1InputPanel.Visibility.Visible;
                        pbarReadProgress.Visibility = C1.Win.C1InputPanel.Visibility.Hidden;
                        lblScaleInfo.Text = string.Format(GetText(HKeymsgReadingScaleCompleteNotStable),
															e.StabiltyResults.Range,
														    CurrentScale.GetMassUnitName());
                        txtTareWeight.Text = string.Format("{0:F3}", e.StabiltyResults.Value);
                        CurrentScale.TareMass = e.StabiltyResults.Value;
                        SendTareCommand();
                        break;
                    // Any other stability state hides the status and progress and ends the
                    // sequence without re-enabling the Tare button.
                    default:
                        lblScaleInfo.Visibility = C1.Win.C1InputPanel.Visibility.Hidden;
                        pbarReadProgress.Visibility = C1.Win.C1InputPanel.Visibility.Hidden;
                        break;
                }
            }
            else
            {
                HtmlMessageBox hmsg = new HtmlMessageBox(GetTextApp(HKeybutMsgBoxButtonNames));
                string msgString = string.Format(GetText(HKeymsgNoReplayFromScale), CurrentScale.Name, CurrentScale.GetComSettings(false));
                DialogResult dlgResult = hmsg.Show(this,
                                                   msgString,
                                                   Application.ProductName,
                                                   MessageBoxButtons.YesNo,
                                                   MessageBoxIcon.Warning);

                // A retry after reconnecting restarts only the stable tare read. The initial
                // weight read and the container warning are not repeated.
                if ((dlgResult == DialogResult.Yes) && (ShowAutoConnectForm() == true))
                {
                    ReadTareMassFromScale();
                }
                hmsg.Close();

                lblScaleInfo.Text = string.Empty;
            }
        } // End of OnTareMassReadComplete() Method

		/// <summary>
		/// Send the tare command to the scale 
		/// </summary>
		private void SendTareCommand()
		{
			ResetProgressBar();
			// The completion chain is tare command, then a fresh read, then the tolerance check in
			// CanFinishTaring.
			CurrentScale.SendCommand(ScaleCommandsEnum.TareCommand, OnSendTareCommandComplete);
		} // End of SendTareCommand() Method

		/// <summary>
		/// Process the verify mass command complete event
		/// </summary>
		/// <param name="sender">object</param>
		/// <param name="e">ScaleAsyncCommEventAgs</param>
		void OnVerifyMassCommandComplete(object sender, ScaleAsyncCommEventAgs e)
		{
			if (this.IsDisposed)
			{
				return;
			}

			if (e.State == ScaleComStateEnum.Ok)
			{
				// show the mass in the weight box
				txtWeight.Text = CurrentScale.Mass.ToString("F3");

				// we now need to check that scale has been correctly tared
				CanFinishTaring(CurrentScale.Mass);
			}
		} // End of OnVerifyMassCommandComplete() Method

		/// <summary>
		/// Send the verify mass command once the tare command has completed
		/// </summary>
		/// <param name="sender">object</param>
		/// <param name="e">ScaleAsyncCommEventAgs</param>
		void OnSendTareCommandComplete(object sender, ScaleAsyncCommEventAgs e)
		{
			// Callbacks can arrive after the form has closed. Each one returns early rather than
			// touch disposed controls.
			if (this.IsDisposed)
			{
				return;
			}

			// send the verify mass command to check it is zeroed/tared ok/within tolerance
			CurrentScale.SendCommand(ScaleCommandsEnum.ReadCommand, OnVerifyMassCommandComplete);
		} // End of OnSendTareCommandComplete() Event


		#region MaybeUsed

		/// <summary>
		/// Check the scale is zeroed/tared/within tolerance
		/// </summary>
		/// <returns></returns>
		private bool CheckZeroMass()
		{
			bool success = false;

			if (CurrentScale == null && CurrentScale.Enabled)
			{
				return success;
			}

			lblScaleInfo.Visibility = C1.Win.C1InputPanel.Visibility.Visible;
			lblScaleInfo.Text = GetText(HKeymsgReadingScale);
			txtWeight.Text = string.Empty;

			// Add update notification handler
			//
			CurrentScale.OnGetMassUpdate += CurrentScale_OnCheckZeroMassUpdate;

			// Get the mass
			//
			success = CurrentScale.GetMass(OnCheckZeroMassComplete);

			return success;
		} // End of CheckZeroMass() Method

		/// <summary>
		/// Sent when the scale's zeroing has been updated
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void CurrentScale_OnCheckZeroMassUpdate(object sender, ScaleGetMassEventAgs e)
		{
			if (this.IsDisposed)
			{
				return;
			}

			// show the mass in the weight box
			txtWeight.Text = CurrentScale.Mass.ToString("F3");
			lblScaleInfo.Text = string.Format(GetText(HKeymsgReadingScaleProgress), (double)e.StabiltyResults.Statistics.StatisticsY.Samples.Count / CurrentScale.RepeatMax);
			pbarReadProgress.Visibility = C1.Win.C1InputPanel.Visibility.Visible;
			pbarReadProgress.PerformStep();
		} // End of CurrentScale_OnCheckZeroMassUpdate() Event

		/// <summary>
		/// Sent when the scale has completed zeroing/taring/being within tolerance
		/// </summary>
		/// <param name="sender">object</param>
		/// <param name="e">ScaleGetMassEventAgs</param>
        private void OnCheckZeroMassComplete(object sender, ScaleGetMassEventAgs e)
        {
            if (this.IsDisposed)
            {
                return;
            }

            // Remove update notification handler
            //
            CurrentScale.OnGetMassUpdate -= OnCheckZeroMassComplete;
           
            // is the scale still connected
            //
            if (e.State == ScaleComStateEnum.Ok)
            {
                // show the mass in the weight box
                txtWeight.Text = string.Format("{0:F3}", e.StabiltyResults.Value);
                pbarReadProgress.PerformStep();

                switch (e.StabiltyResults.State)
                {
                    case ScaleStabilityStateEnum.Executing:
                        lblScaleInfo.Visibility = C1.Win.C1InputPanel.Visibility.Visible;
                        pbarReadProgress.Visibility = C1.Win.C1InputPanel.Visibility.Visible;
                        lblScaleInfo.Text = GetText(HKeymsgReadingScale);
                        break;
                    case ScaleStabilityStateEnum.Ok:
                        lblScaleInfo.Visibility = C1.Win.C1InputPanel.Visibility.Visible;
                        pbarReadProgress.Visibility = C1.Win.C1InputPanel.Visibility.Hidden;
                        lblScaleInfo.Text = GetText(HKeymsgReadingScaleComplete);
                        // The stable value from the zero check, not a new read, is passed to the
                        // tolerance check.
                        CanFinishTaring(e.StabiltyResults.Value);
                        break;
                    case ScaleStabilityStateEnum.OkButNotStable:
                        lblScaleInfo.Visibility = C1.Win.C1InputPanel.Visibility.Visible;
                        pbarReadProgress.Visibility = C1.Win.C1InputPanel.Visibility.Hidden;
                        lblScaleInfo.Text = string.Format(GetText(HKeymsgReadingScaleCompleteNotStable),
															e.StabiltyResults.Range,
                                                            CurrentScale.GetMassUnitName());
                        CanFinishTaring(e.StabiltyResults.Value);
                        break;
                    default:
                        lblScaleInfo.Visibility = C1.Win.C1InputPanel.Visibility.Hidden;
                        pbarReadProgress.Visibility = C1.Win.C1InputPanel.Visibility.Hidden;
                        break;
                }
            }
            else
            {
                HtmlMessageBox hmsg = new HtmlMessageBox(GetTextApp(HKeybutMsgBoxButtonNames));
                string msgString = string.Format(GetText(HKeymsgNoReplayFromScale), CurrentScale.Name, CurrentScale.GetComSettings(false));
                DialogResult dlgResult = hmsg.Show(this,
                                                   msgString,
                                                   Application.ProductName,
                                                   MessageBoxButtons.YesNo,
                                                   MessageBoxIcon.Warning);

                if ((dlgResult == DialogResult.Yes) && (ShowAutoConnectForm() == true))
                {
                    ReadTareMassFromScale();
                }
                hmsg.Close();

                lblScaleInfo.Text = string.Empty;
            }
        } // End of OnCheckZeroMassComplete() Event

		#endregion MaybeUsed

		/// <summary>
		/// Check if we can finish the tare process because the scale is now correctly zeroed/tared
		/// If the scale did zero/tare correctly finish the dialogue with OK else
		/// re-enable the tare button so the user can re-try zeroing/taring
		/// </summary>
		/// <param name="weightOnScale">double</param>
		/// <returns></returns>
		private TaringEnum CanFinishTaring(double weightOnScale)
		{
			TaringEnum result = IsScaleTared(weightOnScale);

			switch (result)
			{
				case TaringEnum.Done:
					// Setting DialogResult on a modal form closes it with OK. The Cancel branch
					// also calls Close explicitly.
					DialogResult = DialogResult.OK;
					break;
				case TaringEnum.Cancel:
					DialogResult = DialogResult.Cancel;
					Close();
					break;
				case TaringEnum.Retry:
				default:
					// Retry re-enables the Tare button, which butTare_Click disabled, so the user
					// can run the whole sequence again.
					butTare.Enabled = true;
					break;
			}

			return result;
		} // End of CanFinishTaring() Method

		/// <summary>
		/// Check if the scale's mass has zeroed or is with the specified tolerance
		/// </summary>
		/// <param name="weightOnScale">double</param>
		/// <returns></returns>
		private TaringEnum IsScaleTared(double weightOnScale)
		{
			TaringEnum result = TaringEnum.Cancel;            
			HtmlMessageBox hmsg = new HtmlMessageBox(GetTextApp(HKeybutMsgBoxButtonNames));

			// Only an upper bound is checked, so any reading at or below Tolerance, including a
			// negative one, counts as tared.
			if (weightOnScale <= CurrentScale.Tolerance)
			{
				double weight = weightOnScale;
				string weightText = string.Format("{0:F3} {1}", weight, CurrentScale.GetMassUnitName());
				string infoString = string.Format(GetText(HKeymsgScaleTared),
													CurrentScale.Name,
													weightText);
				hmsg.Show(this,
						  infoString,
						  Text,
						  MessageBoxButtons.OK,
						  MessageBoxIcon.Information);
                hmsg.Close();
				result = TaringEnum.Done;
			}
			else
            {
                double weight = weightOnScale;
                string weightText = string.Format("{0:F3} {1}", weight, CurrentScale.GetMassUnitName());
                string msgString = string.Format(GetText(HKeymsgScaleTaredFailed),
                                                    CurrentScale.Name,
                                                    weightText);
                hmsg.Show(this,
                          msgString,
                          Text,
                          MessageBoxButtons.OK,
                          MessageBoxIcon.Warning);
                hmsg.Close();
                result = TaringEnum.Retry;
			}

			return result;
		} // End of IsScaleTared() Method

		/// <summary>
		/// Show the auto connect form that allows the user to select the scale's connection setup
		/// such as com port and speed
		/// </summary>
		private bool ShowAutoConnectForm()
		{
			bool result = false;
			// Port names are sorted as plain strings, so COM10 is listed before COM2.
			List<string> ports = SerialPort.GetPortNames().OrderBy(comPort => comPort).ToList();
			// These are the baud rates offered in the connection dialog.
			List<int> speeds = new List<int>() { 1200, 2400, 4800, 9600, 19200, 38400 };
			Form dlg = new WSD9ScaleConnectForm(CurrentScale, Localizer, Settings, ports, speeds);
            DialogResult dlgResult = dlg.ShowDialog(this);
            if (dlgResult == DialogResult.OK)
			{
				result = true;
			}
			dlg.Close();

			return result;
		} // End of ShowAutoConnectForm() Method

		/// <summary>
		/// Call to reset the progress bar back to its original state
		/// </summary>
		private void ResetProgressBar()
		{
			pbarReadProgress.Minimum = 0;
			pbarReadProgress.Maximum = 100;
			pbarReadProgress.Value = 0;
			// Step is integer division of 100 by RepeatMax, so the bar may stop short of full. For
			// example, RepeatMax 8 gives step 12, and eight steps reach 96. A RepeatMax of zero
			// throws DivideByZeroException here.
			pbarReadProgress.Step = pbarReadProgress.Maximum / CurrentScale.RepeatMax;
		} // End of ResetProgressBar() Method

		#endregion

		#region Properties

		/// <summary>
		/// Get or set the current instrument
		/// </summary>
		public IWSD9Scale CurrentScale { get; set; }

		/// <summary>
		/// Get or set the scales that are connected to the system
		/// </summary>
		public WSD9Scales Scales { get; set; }

		/// <summary>
		/// Get or set the localizer that handles the phyiscal text for this form 
		/// </summary>
		public WSD9Localizer Localizer { get; set; }

		/// <summary>
		/// Get or set the settings that is used by every other part of the application
		/// </summary>
		public WSD9Settings Settings { get; set; }

		#endregion

		#region ControlEvents

        /// <summary>
        /// Tare button clicked
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">EventArgs</param>
        private void butTare_Click(object sender, EventArgs e)
        {
            butTare.Enabled = false;
            // Both update handlers are removed before Start runs again, so at most one
            // subscription is active when ReadTareMassFromScale re-adds it.
            CurrentScale.OnGetMassUpdate -= CurrentScale_OnGetTareMassUpdate;
            CurrentScale.OnGetMassUpdate -= CurrentScale_OnCheckZeroMassUpdate;
            // Start repeats the full sequence: weight read, container check, stable tare read,
            // tare command and verification.
            Start();
        } // End of butTare_Click() Event

		#endregion ControlEvents        

	}
} // End of BrivaNo.Functions.Calibrator.Scales namespace
