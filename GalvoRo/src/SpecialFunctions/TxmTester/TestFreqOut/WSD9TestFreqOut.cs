/*
 * Runs a transmitter frequency-output test as a WinForms user control by handing the measurement
 * to a WSD9FreqOutCalibration object, and saves or loads its results as XML. StartTest builds a
 * fresh calibration through InitializeTest, subscribes to its events and starts it. The
 * calibration's started, finished, comm-error and aborted events then drive the control's own
 * StateEnum. HandleButtons turns that state into the Start/Abort buttons, the progress display and
 * the host form's menus and toolbar. The localizer, settings, transmitter and simulator are all
 * reached through TesterForm.TransmitterTests, so TesterForm must be set before InitializeTest or
 * any text lookup runs.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using System.Xml;
using C1.Win.C1Sizer;
using C1.Win.C1Input;
using C1.Win.C1Ribbon;
using C1.Win.C1FlexGrid;
using C1.Win.C1Command;
using C1.C1Excel;
using C1.Win.C1InputPanel;
using C1.Win.C1InputPanel.Localization;

using System.Globalization;
using System.Threading;

using TelsaVan;
using SolsaVio;

using GalvoRo.SpecialFunctions.TxmTester.Controls;

namespace GalvoRo.SpecialFunctions.TxmTester.TestFreqOut
{
    public class WSD9TestFreqOut : UserControl, IWSD9TransmitterTest
    {
        /// <summary>
        /// Initialize, RunFullScaleTest and ShowResults count as running in HandleButtons and map
        /// to Executing in TestState; Ready maps to Finished, and Idle and AbortedByUser leave the
        /// Start button enabled.
        /// </summary>
        public enum StateEnum
        {
            Idle,
            Initialize,
            RunFullScaleTest,
            ShowResults,
            Ready,
            AbortedByUser
        };

        #region Construction
        public WSD9TestFreqOut()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }
        #endregion

        #region Events
        /// <summary>
        /// OnTestFinished is raised from FreqOutCalibration_OnFinished, OnTestAborted from Abort,
        /// and OnTestComError after the comm-error dialog is closed; each passes this control in
        /// WSD9TransmitterTestEventArgs.
        /// </summary>
        public event OnTestFinishedEventHandler OnTestFinished;
        public event OnTestAbortedEventHandler OnTestAborted;
        public event OnTestComErrorEventHandler OnTestComError;
        #endregion

        #region Language
        /// <summary>
        /// Section for texts shared by the application, such as the message box button names.
        /// </summary>
        private const string HSecApplication = "Application";
        private const string HKeybutMsgBoxButtonNames = "butMsgBoxButtonNames";

        /// <summary>
        /// Section name for this control's own texts, read by GetText.
        /// </summary>
        private const string HSecForm = "WSD9TestFreqOut";	// ctrl name
        private const string HKeybutStartTTip = "butStartTTip";
        private const string HKeybutAbortTTip = "butAbortTTip";

        private const string HKeymsgCommError = "msgCommError";
        private const string HKeymsgAborted = "msgAborted";

        /// <summary>
		/// Sets the text fields of the form according to language code 
		/// </summary>
		public void SetLanguage()
		{
            // Only the two button tooltips are localized here; the other texts are looked up when
            // a message box is shown.
            butAbort.ToolTipText = GetText(HKeybutAbortTTip);
            butStart.ToolTipText = GetText(HKeybutStartTTip);
		}
		/// <summary>
		/// Get the language text for the GUI from the resource file
		/// </summary>
		/// <param name="key">key of the text to read</param>
		/// <returns>converted text from the resource file</returns> 
		private string GetText(string key)
		{
			// TransmitterTests is null while TesterForm is unset, so this lookup throws in that
			// case.
			return TransmitterTests.Localizer.GetText(HSecForm, key);
		}
		/// <summary>
		/// Get a text from the language file within the Applications section
		/// </summary>
		/// <param name="key">Language key</param>
		/// <returns>the text to be displayed</returns>
        private string GetTextApp(string key)
		{
            return TransmitterTests.Localizer.GetText(HSecApplication, key);
		}

        /// <summary>
        /// Sets the calling thread's culture from the settings before reloading the tooltip texts,
        /// so number and date formatting on this thread follows the configured UI culture.
        /// </summary>
        private void ChangeTheme()
        {
            TransmitterTests.Settings.SetWindowTheme(this);
            Thread.CurrentThread.CurrentCulture = new CultureInfo(TransmitterTests.Settings.UICultureName);
            SetLanguage();
        }
        #endregion

        /// <summary>
        /// Prepares a new run: the setup test is found first because the calibration constructor
        /// takes it, and each call replaces FreqOut1Calibration with a new Frequency1Test
        /// calibration. FormLoading stays true only while this runs.
        /// </summary>
        public void InitializeTest()
        {
            FormLoading = true;

            // The grid is marked uninitialized on every run so that it is filled again for the new
            // calibration.
            GridInitialized = false;

            Setup = GetSetup();

            FreqOut1Calibration = new WSD9FreqOutCalibration(Simulator, Transmitter, TransmitterTests.Localizer, Setup, this, WSD9FreqOutCalibration.FrequencyOutCalModeEnum.Frequency1Test);

            ChangeTheme();

            FormLoading = false;
        }
        /// <summary>
        /// Scans the registered tests for one whose runtime type is exactly WSD9TestFreqOutSetup; a
        /// subclass does not match. The first match is returned, and null if there is none.
        /// </summary>
        private WSD9TestFreqOutSetup GetSetup()
        {
            WSD9TestFreqOutSetup setup = null;

            foreach (IWSD9TransmitterTest test in TransmitterTests)
            {
                if (test.GetType() == typeof(WSD9TestFreqOutSetup))
                {
                    setup = test as WSD9TestFreqOutSetup;
                    break;
                }
            }

            return setup;
        }

        /// <summary>
        /// Only resets the control to Idle and refreshes the buttons; no measurement is started.
        /// </summary>
        public TestStateEnum Start()
        {
            State = StateEnum.Idle;

            HandleButtons();

            return TestStateEnum.Idle;
        }

        /// <summary>
        /// Handlers are attached before Start so that an OnStarted raised during Start reaches this
        /// control. The final HandleButtons shows whatever state those handlers set: after
        /// OnStarted it is RunFullScaleTest, so Abort is enabled and Start disabled.
        /// </summary>
        public TestStateEnum StartTest()
        {
            InitializeTest();

            AttachEvents(FreqOut1Calibration);

            FreqOut1Calibration.Start();

            // Marks the test data as changed as soon as a run begins.
            Changed = true;     // changed property when test is executed

            HandleButtons();

            return TestStateEnum.Executing;
        }

        /// <summary>
        /// The state is set before the calibration is aborted. ShowAbortedByUser shows a modal
        /// dialog and then sets State back to Idle, so the TestState returned here is Idle.
        /// </summary>
        public TestStateEnum Abort()
        {
            State = StateEnum.AbortedByUser;

            if (FreqOut1Calibration != null)
            {
                FreqOut1Calibration.Abort();
            }

            HandleButtons();

            ShowAbortedByUser();

            if (OnTestAborted != null)
                OnTestAborted(this, new WSD9TransmitterTestEventArgs(this));

            return TestState;
        }
        /// <summary>
        /// Every run creates a new calibration object, so each one gets its own subscriptions.
        /// </summary>
        private void AttachEvents(WSD9FreqOutCalibration freqOutCalibration)
        {
            freqOutCalibration.OnAbortedByUser += new WSD9FreqOutCalibration.OnAbortedByUserEventHandler(FreqOutCalibration_OnAbortedByUser);
            freqOutCalibration.OnCommError += new WSD9FreqOutCalibration.OnCommErrorEventHandler(FreqOutCalibration_OnCommError);
            freqOutCalibration.OnFinished += new WSD9FreqOutCalibration.OnFinishedEventHandler(FreqOutCalibration_OnFinished);
            freqOutCalibration.OnStarted += new WSD9FreqOutCalibration.OnStartedEventHandler(FreqOutCalibration_OnStarted);
        }
        /// <summary>
        /// Only Frequency1Test maps to a calibration; any other mode detaches nothing. Removing
        /// with new delegate instances works because delegates with the same target and method
        /// compare equal.
        /// </summary>
        private void DetachEvents(WSD9FreqOutCalibration.FrequencyOutCalModeEnum calibrationMode)
        {
            WSD9FreqOutCalibration freqOutCalibration = null;

            if (calibrationMode == WSD9FreqOutCalibration.FrequencyOutCalModeEnum.Frequency1Test)
                freqOutCalibration = FreqOut1Calibration;

            if (freqOutCalibration != null)
            {
                freqOutCalibration.OnAbortedByUser -= new WSD9FreqOutCalibration.OnAbortedByUserEventHandler(FreqOutCalibration_OnAbortedByUser);
                freqOutCalibration.OnCommError -= new WSD9FreqOutCalibration.OnCommErrorEventHandler(FreqOutCalibration_OnCommError);
                freqOutCalibration.OnFinished -= new WSD9FreqOutCalibration.OnFinishedEventHandler(FreqOutCalibration_OnFinished);
                freqOutCalibration.OnStarted -= new WSD9FreqOutCalibration.OnStartedEventHandler(FreqOutCalibration_OnStarted);
            }
        }

        /// <summary>
        /// Start and Abort are always enabled opposite to each other, and the progress bar and
        /// label are shown only while the state counts as running.
        /// </summary>
        private void HandleButtons()
        {
            bool running = false;

            switch (State)
            {
                case StateEnum.Initialize:
                case StateEnum.RunFullScaleTest:
                case StateEnum.ShowResults:
                    running = true;
                    break;
                case StateEnum.Idle:
                case StateEnum.AbortedByUser:
                default:
                    running = false;
                    break;
            }

            butAbort.Enabled = running;
            butStart.Enabled = !running;

            pbarProgress.Visible = running;
            lblProgress.Visible = running;

            HandleTesterFormMenu();
        }

        /// <summary>
        /// Runs opposite to HandleButtons: the host form's menus and toolbar are enabled only when
        /// the test is not running.
        /// </summary>
        private void HandleTesterFormMenu()
        {
            bool enabled = false;

            switch (State)
            {
                case StateEnum.Initialize:
                case StateEnum.RunFullScaleTest:
                case StateEnum.ShowResults:
                    enabled = false;
                    break;
                case StateEnum.Idle:
                case StateEnum.AbortedByUser:
                default:
                    enabled = true;
                    break;
            }

            // -1 selects all menus, as the trailing note says.
            TesterForm.HandleMenu(-1, enabled, true);     // all menus
            TesterForm.HandleToolBar(enabled);
        }

        /// <summary>
        /// The dialog is modal, with button names from the Application section and the test name as
        /// caption. After the user closes it, State returns to Idle and the buttons are refreshed.
        /// </summary>
        private void ShowCommError()
        {
            HtmlMessageBox HtmlMsgBox = new HtmlMessageBox(GetTextApp(HKeybutMsgBoxButtonNames));

            string msg = GetText(HKeymsgCommError);
            string caption = TestName;

            HtmlMsgBox.Show(this
                , msg
                , caption
                , MessageBoxButtons.OK
                , MessageBoxIcon.Error);
            State = StateEnum.Idle;
            HandleButtons();
        }

        private void ShowAbortedByUser()
        {
            HtmlMessageBox HtmlMsgBox = new HtmlMessageBox(GetTextApp(HKeybutMsgBoxButtonNames));

            string msg = GetText(HKeymsgAborted);
            string caption = TestName;

            // Uses the host form's visual style for this dialog.
            HtmlMsgBox.VisualStyle = TesterForm.VisualStyle;
            HtmlMsgBox.Show(this
                , msg
                , caption
                , MessageBoxButtons.OK
                , MessageBoxIcon.Error);
            State = StateEnum.Idle;
            HandleButtons();
        }
        /// <summary>
        /// The calibration reports that it is measuring, so the control switches to its running
        /// state: Abort on, Start and menus off.
        /// </summary>
        private void FreqOutCalibration_OnStarted(object sender, WSD9FreqOutCalibration.FreqOutCalibrationEventArgs e)
        {
            State = StateEnum.RunFullScaleTest;
            HandleButtons();
        }
        /// <summary>
        /// Handlers are removed first so that this calibration object raises nothing further here.
        /// ready starts true, so OnTestFinished is raised when no calibration exists; otherwise it
        /// is raised only if the calibration state is Finished.
        /// </summary>
        private void FreqOutCalibration_OnFinished(object sender, WSD9FreqOutCalibration.FreqOutCalibrationEventArgs e)
        {
            DetachEvents(e.CalibrationMode);

            State = StateEnum.Idle;
            HandleButtons();

            bool ready = true;

            if (FreqOut1Calibration != null)
                ready = ready && (FreqOut1Calibration.State == WSD9FreqOutCalibration.FrequencyOutCalStateEnum.Finished);

            if (ready)
                if (OnTestFinished != null)
                    OnTestFinished(this, new WSD9TransmitterTestEventArgs(this));
        }

        /// <summary>
        /// State is set to Idle before the modal error dialog. ShowCommError resets it and
        /// refreshes the buttons again, and OnTestComError is raised only after the user dismisses
        /// the dialog.
        /// </summary>
        private void FreqOutCalibration_OnCommError(object sender, WSD9FreqOutCalibration.FreqOutCalibrationEventArgs calInfo)
        {
            DetachEvents(calInfo.CalibrationMode);

            State = StateEnum.Idle;

            ShowCommError();

            HandleButtons();

            if (OnTestComError != null)
                OnTestComError(this, new WSD9TransmitterTestEventArgs(this));
        }

        /// <summary>
        /// Unlike Abort, this path shows no dialog and raises no OnTestAborted; it only
        /// unsubscribes and returns the control to Idle.
        /// </summary>
        private void FreqOutCalibration_OnAbortedByUser(object sender, WSD9FreqOutCalibration.FreqOutCalibrationEventArgs calInfo)
        {
            DetachEvents(calInfo.CalibrationMode);

            State = StateEnum.Idle;
            HandleButtons();
        }

		#region Events of the controls
        private void butStart_Click(object sender, System.EventArgs e)
        {
            StartTest();
        }

        private void butAbort_Click(object sender, System.EventArgs e)
        {
            Abort();
        }
		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Managed designer components are released only on an explicit Dispose, not during
			// finalization.
			if(disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
        #region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.sizerMisc = new C1.Win.C1Sizer.C1Sizer();
            this.pbarProgress = new System.Windows.Forms.ProgressBar();
            this.lblProgress = new C1.Win.C1Input.C1Label();
            this.fgResults = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.panButtons = new C1.Win.C1InputPanel.C1InputPanel();
            this.butStart = new C1.Win.C1InputPanel.InputButton();
            this.butAbort = new C1.Win.C1InputPanel.InputButton();
            ((System.ComponentModel.ISupportInitialize)(this.sizerMisc)).BeginInit();
            this.sizerMisc.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lblProgress)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fgResults)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panButtons)).BeginInit();
            this.SuspendLayout();
            // 
            // sizerMisc
            // 
            this.sizerMisc.Controls.Add(this.pbarProgress);
            this.sizerMisc.Controls.Add(this.lblProgress);
            this.sizerMisc.Controls.Add(this.fgResults);
            this.sizerMisc.Controls.Add(this.panButtons);
            this.sizerMisc.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sizerMisc.GridDefinition = "8.05860805860806:False:True;85.3479853479853:False:False;3.66300366300366:False:" +
    "True;\t48.6666666666667:False:False;48.6666666666667:False:False;";
            this.sizerMisc.Location = new System.Drawing.Point(0, 0);
            this.sizerMisc.Name = "sizerMisc";
            this.sizerMisc.Size = new System.Drawing.Size(450, 546);
            this.sizerMisc.TabIndex = 3;
            this.sizerMisc.Text = "c1Sizer1";
            // 
            // pbarProgress
            // 
            this.pbarProgress.Location = new System.Drawing.Point(227, 522);
            this.pbarProgress.Name = "pbarProgress";
            this.pbarProgress.Size = new System.Drawing.Size(219, 20);
            this.pbarProgress.TabIndex = 3;
            // 
            // lblProgress
            // 
            this.lblProgress.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lblProgress.Location = new System.Drawing.Point(4, 522);
            this.lblProgress.Name = "lblProgress";
            this.lblProgress.Size = new System.Drawing.Size(219, 20);
            this.lblProgress.TabIndex = 2;
            this.lblProgress.Tag = null;
            this.lblProgress.Text = "Progress info:";
            this.lblProgress.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblProgress.TextDetached = true;
            // 
            // fgResults
            // 
            this.fgResults.AutoClipboard = true;
            this.fgResults.ColumnInfo = "5,1,0,0,0,95,Columns:2{AllowSorting:False;AllowDragging:False;AllowEditing:False" +
    ";}\t";
            this.fgResults.ExtendLastCol = true;
            this.fgResults.Location = new System.Drawing.Point(4, 52);
            this.fgResults.Name = "fgResults";
            this.fgResults.Rows.Count = 2;
            this.fgResults.Rows.DefaultSize = 19;
            this.fgResults.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
            this.fgResults.Size = new System.Drawing.Size(442, 466);
            this.fgResults.TabIndex = 1;
            // 
            // panButtons
            // 
            this.panButtons.AutoSizeElement = C1.Framework.AutoSizeElement.Both;
            this.panButtons.CapturedElement = null;
            this.panButtons.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.panButtons.Items.AddRange(new C1.Win.C1InputPanel.InputComponent[] {
            this.butStart,
            this.butAbort});
            this.panButtons.Location = new System.Drawing.Point(4, 4);
            this.panButtons.Margin = new System.Windows.Forms.Padding(0);
            this.panButtons.Name = "panButtons";
            this.panButtons.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.panButtons.Size = new System.Drawing.Size(442, 44);
            this.panButtons.TabIndex = 0;
            this.panButtons.VisualStyle = C1.Win.C1InputPanel.VisualStyle.Custom;
            // 
            // butStart
            // 
            this.butStart.Break = C1.Win.C1InputPanel.BreakType.None;
            this.butStart.Image = global::GalvoRo.Properties.Resources.clockstart;
            this.butStart.Name = "butStart";
            this.butStart.Click += new System.EventHandler(this.butStart_Click);
            // 
            // butAbort
            // 
            this.butAbort.Break = C1.Win.C1InputPanel.BreakType.None;
            this.butAbort.Image = global::GalvoRo.Properties.Resources.Error_32x32;
            this.butAbort.Name = "butAbort";
            this.butAbort.Click += new System.EventHandler(this.butAbort_Click);
            // 
            // WSD9TestFreqOut
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.sizerMisc);
            this.Name = "WSD9TestFreqOut";
            this.Size = new System.Drawing.Size(450, 546);
            ((System.ComponentModel.ISupportInitialize)(this.sizerMisc)).EndInit();
            this.sizerMisc.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.lblProgress)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fgResults)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panButtons)).EndInit();
            this.ResumeLayout(false);

		}

        private System.ComponentModel.IContainer components;
        private C1.Win.C1Sizer.C1Sizer sizerMisc;
        private System.Windows.Forms.ProgressBar pbarProgress;
        private C1.Win.C1Input.C1Label lblProgress;
        private C1.Win.C1FlexGrid.C1FlexGrid fgResults;
        private C1.Win.C1InputPanel.C1InputPanel panButtons;
        private C1.Win.C1InputPanel.InputButton butStart;
        private C1.Win.C1InputPanel.InputButton butAbort;
		#endregion

		#region IExcelExport Members
        /// <summary>
        /// Delegates to the calibration, so InitializeTest must have created FreqOut1Calibration
        /// first.
        /// </summary>
        public bool CreateExelReport(XLSheet excelSheet)
        {
            return FreqOut1Calibration.CreateExelReport(excelSheet);
        }
		#endregion

		#region IWSD9TransmitterTest Members

		/// <summary>
		/// Element names shared by SaveFreqOut1Calibration and LoadFreqOutCalibration; changing one
		/// makes previously saved tests unreadable by the other.
		/// </summary>
		private const string XKEY_ReferenceFrequencies1 = "ReferenceFrequencies1";
        private const string XKEY_CalculatedFrequencies1 = "CalculatedFrequencies1";
		private const string XKEY_MeasuredFrequencies1 = "MeasuredFrequencies1";
		private const string XKEY_FrequencyErrors1 = "FrequencyErrors1";
        private const string XKEY_ErrorAverage1 = "ErrorAverage1";
        private const string XKEY_Qualification1 = "Qualification1";

		/// <summary>
		/// A null node returns false without touching Error. Any exception is stored in Error and
		/// reported as false, so callers must inspect Error for the cause.
		/// </summary>
		public bool SaveTest(XmlNode testNode)
		{
			bool ok = false;

			if (testNode == null)
				return ok;

			try
			{
				Error = null;
				ok = true;

				ok = ok && SaveFreqOut1Calibration(testNode);
            }
			catch (Exception ex)
			{
				Error = ex;
				ok = false;
			}

			return ok;
		}
        /// <summary>
        /// Returns true and writes nothing when no calibration exists. Because &amp;= does not
        /// short-circuit, every part is still written after an earlier part fails, and the result
        /// is false if any part failed.
        /// </summary>
        private bool SaveFreqOut1Calibration(XmlNode testNode)
        {
            XmlNode errorAverageNode = null;
            XmlNode qualificationNode = null;

            bool ok = true;

            if (FreqOut1Calibration != null)
            {
                for (int i = 0; i < FreqOut1Calibration.FrequencyTestCount; i++)
				{
                    // Notes are copied into the measured values first so that they are stored with
                    // them.
                    FreqOut1Calibration.MeasuredFrequencies[i].Note = FreqOut1Calibration.FrequencyNotes[i];
				}
                ok &= FreqOut1Calibration.ReferenceFrequencies.Save(testNode, XKEY_ReferenceFrequencies1);
                ok &= FreqOut1Calibration.CalculatedFrequencies.Save(testNode, XKEY_CalculatedFrequencies1);
                ok &= FreqOut1Calibration.MeasuredFrequencies.Save(testNode, XKEY_MeasuredFrequencies1);
                ok &= FreqOut1Calibration.FrequencyErrors.Save(testNode, XKEY_FrequencyErrors1);

                // The error average and the qualification each get their own child element, while
                // the lists save under testNode using their key.
                errorAverageNode = WSD9Xml.CreateNode(testNode, XKEY_ErrorAverage1);
                ok &= FreqOut1Calibration.ErrorAverage.Save(errorAverageNode);

                qualificationNode = WSD9Xml.CreateNode(testNode, XKEY_Qualification1);
                ok &= FreqOut1Calibration.Qualification.Save(qualificationNode);
            }

            return ok;
        }

        /// <summary>
        /// Same contract as SaveTest: null node gives false, and exceptions go to Error.
        /// </summary>
        public bool LoadTest(XmlNode testNode)
		{
			bool ok = false;

			if (testNode == null)
				return ok;

			try
			{
				ok = true;
				Error = null;

				ok = ok && LoadFreqOutCalibration(testNode);
			}
			catch (Exception ex)
			{
				Error = ex;
				ok = false;
			}

			return ok;
        }
        /// <summary>
        /// Measured frequencies are loaded against the Simulator, while all other values use the
        /// Transmitter.
        /// </summary>
        private bool LoadFreqOutCalibration(XmlNode testNode)
        {
			XmlNode errorAverageNode = null;
            XmlNode qualificationNode = null;

            bool ok = true;

            if (FreqOut1Calibration != null)
            {
                ok &= FreqOut1Calibration.ReferenceFrequencies.Load(testNode, XKEY_ReferenceFrequencies1, Transmitter);
                // When the calculated list cannot be loaded, it is rebuilt from the reference list
                // index by index, and this failure does not clear ok. For example, three reference
                // values give calculated[0..2] the same value, position, dimension, unit and
                // decimals.
                if (!FreqOut1Calibration.CalculatedFrequencies.Load(testNode, XKEY_CalculatedFrequencies1, Transmitter))
                {
                    int i = 0;
                    foreach (WSD9FPValue refF in FreqOut1Calibration.ReferenceFrequencies)
                    {
                        WSD9FPValue calcF = FreqOut1Calibration.CalculatedFrequencies[i++];
                        calcF.Value = refF.Value;
                        calcF.Column = refF.Column;
                        calcF.Row = refF.Row;
                        calcF.Dimension = refF.Dimension;
                        calcF.Unit = refF.Unit;
                        calcF.Decimals = refF.Decimals;
                    }
                }
                ok &= FreqOut1Calibration.MeasuredFrequencies.Load(testNode, XKEY_MeasuredFrequencies1, Simulator);
                ok &= FreqOut1Calibration.FrequencyErrors.Load(testNode, XKEY_FrequencyErrors1, Transmitter);

                errorAverageNode = WSD9Xml.GetNode(testNode, XKEY_ErrorAverage1);
                ok &= FreqOut1Calibration.ErrorAverage.Load(errorAverageNode, Transmitter);

                qualificationNode = WSD9Xml.GetNode(testNode, XKEY_Qualification1);
                ok &= FreqOut1Calibration.Qualification.Load(qualificationNode, Transmitter);

                // Notes are restored from the measured values only after those values have been
                // loaded.
                for (int i = 0; i < FreqOut1Calibration.FrequencyTestCount; i++)
                {
                    FreqOut1Calibration.FrequencyNotes[i] = FreqOut1Calibration.MeasuredFrequencies[i].Note;
                }
            }

            return ok;
        }

		/// <summary>
		/// Returns true when there is no calibration to show.
		/// </summary>
		public bool ShowTestData()
		{
			bool ok = true;

			if (FreqOut1Calibration != null)
				ok &= FreqOut1Calibration.ShowTestData();

			return ok;
		}
        #region Properties
        /// <summary>
        /// Set to true by StartTest whenever a run begins.
        /// </summary>
        public bool Changed
        {
            get;
            set;
        }
        public TestTypeEnum TestType
        {
            get;
            set;
        }
        public string TestName
        {
            get;
            set;
        }
        public string DisplayName
        {
            get;
            set;
        }
        public string TestToolTip
        {
            get;
            set;
        }
        public int TestImageIndex
        {
            get;
            set;
        }
        public WSD9FormTxmTester TesterForm
        {
            get;
            set;
        }
        /// <summary>
        /// Null when TesterForm is unset; Transmitter and Simulator below chain through this and
        /// are then null too.
        /// </summary>
        public WSD9TransmitterTests TransmitterTests
        {
            get
            {
                if (TesterForm != null)
                    return TesterForm.TransmitterTests;
                else
                    return null;
            }
        }
        /// <summary>
        /// Collapses the internal state into the shared TestStateEnum; any unlisted value falls
        /// back to Idle.
        /// </summary>
        public TestStateEnum TestState
        {
            get
            {
                TestStateEnum state = TestStateEnum.Idle;

                switch (State)
                {
                    case StateEnum.Initialize:
                    case StateEnum.RunFullScaleTest:
                    case StateEnum.ShowResults:
                        state = TestStateEnum.Executing;
                        break;
                    case StateEnum.Ready:
                        state = TestStateEnum.Finished;
                        break;
                    case StateEnum.AbortedByUser:
                        state = TestStateEnum.AbortedByUser;
                        break;
                    case StateEnum.Idle:
                    default:
                        state = TestStateEnum.Idle;
                        break;
                }

                return state;
            }
        }
        public bool TxmConstantsChanged
        {
            get;
            set;
        }
        /// <summary>
        /// Stored as an int on the calibration and cast both ways, so FreqOut1Calibration must
        /// exist before this is read or set.
        /// </summary>
        public TestQualifyingEnum Qualification
        {
            get
            {
                return ((TestQualifyingEnum)FreqOut1Calibration.Qualification.Value);
            }
            set
            {
                FreqOut1Calibration.Qualification.Value = (int)value;
            }
        }
        #endregion
        #endregion

        #region Properties
        /// <summary>
        /// True only while InitializeTest is running.
        /// </summary>
        public bool FormLoading
        {
            get;
            set;
        }
        /// <summary>
        /// Reset to false by every InitializeTest.
        /// </summary>
        public bool GridInitialized
        {
            get;
            set;
        }
        public TelsaVan.IWSD9Transmitter Transmitter
        {
            get
            {
                if (TransmitterTests != null)
                    return TransmitterTests.Transmitter;
                else
                    return null;
            }
        }
        public TelsaVan.IWSD9Transmitter Simulator
        {
            get
            {
                if (TransmitterTests != null)
                    return TransmitterTests.Simulator;
                else
                    return null;
            }
        }
        /// <summary>
        /// Written by the button and calibration event handlers, and read by HandleButtons,
        /// HandleTesterFormMenu and TestState.
        /// </summary>
        public StateEnum State
        {
            get;
            set;
        }
        public WSD9TestFreqOutSetup Setup
        {
            get;
            set;
        }
        public WSD9FreqOutCalibration FreqOut1Calibration
        {
            get;
            set;
        }
        /// <summary>
        /// Exposes the inner controls publicly; the calibration is handed this control in its
        /// constructor.
        /// </summary>
        public ProgressBar ProgressBar
        {
            get
            {
                return pbarProgress;
            }
        }
        public C1.Win.C1Input.C1Label ProgressLabel
        {
            get
            {
                return lblProgress;
            }
        }
        public InputButton StartButton
        {
            get
            {
                return butStart;
            }
        }
        public InputButton AbortButton
        {
            get
            {
                return butAbort;
            }
        }
        public C1.Win.C1FlexGrid.C1FlexGrid ReportSheet
        {
            get { return fgResults; }
        }
        /// <summary>
        /// Holds the last exception caught by SaveTest or LoadTest, and is cleared to null at the
        /// start of each of them.
        /// </summary>
        public Exception Error
        {
            get;
            set;
        }
        /// <summary>
        /// These lists and values are separate from the calibration's members of the same names,
        /// which SaveTest, LoadTest and the notes handling use.
        /// </summary>
        public WSD9FPValues ReferenceFrequencies
        {
			get;
			set;
		}
		public WSD9FPValues MeasuredFrequencies
        {
			get;
			set;
		}
		public WSD9FPValues FrequencyErrors
        {
			get;
			set;
		}
		public string[] CurrentNotes
		{
			get;
			set;
		}
		public int FrequencyTestCount
		{
			get;
			set;
		}
		public WSD9FPValue ErrorAverage
        {
			get;
			set;
		}
        #endregion
    }
}
