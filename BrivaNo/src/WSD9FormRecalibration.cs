/*
 * Asks what to do with a calibration plan that already holds data: cancel, recalibrate everything,
 * or recalibrate a range of points. On load it applies the theme and UI culture, fills in the
 * localized texts, and then sets the two numeric boxes to a 1-based point range taken from the
 * measurements. OK runs Save, which records the choice in RecalibrationResult and sets the boxes
 * to match it. After the dialog closes, callers read RecalibrationResult together with the 0-based
 * FromPoint and ToPoint. The FormLoad flag stops the radio-change handler from reacting while Show
 * is setting values.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Globalization;
using System.Windows.Forms;

using C1.Win.C1Input;
using C1.Win.C1InputPanel;
using C1.Win.C1Sizer;

using TelsaVan;

namespace BrivaNo
{
	public class WSD9FormRecalibration : ChildRibbonForm
	{
		/// <summary>
		/// The Application section holds strings shared by the whole application, and the
		/// WSD9FormRecalibration section holds this form's own strings.
		/// </summary>
		private const string HSecApplication = @"Application";
		private const string HKeybutMsgBoxButtonNames = @"butMsgBoxButtonNames";

		private const string HSecForm = @"WSD9FormRecalibration";
		private const string HKeyformTitle = @"formTitle";
		private const string HKeyinfoLabel = @"infoLabel";
		private const string HKeycancelRadioButton = @"cancelRadioButton";
		private const string HKeyrecalibrateRadioButton = @"recalibrateRadioButton";
		private const string HKeyrecalibratePointsRadioButton = @"recalibratePointsRadioButton";
		private const string HKeyfromPointLabel = @"fromPointLabel";
		private const string HKeytoPointLabel = @"toPointLabel";
		private const string HKeyokButton = @"okButton";
		private const string HKeycancelButton = @"cancelButton";

		private System.ComponentModel.IContainer components;
		private C1Sizer appSizer;
		private C1InputPanel appInputPanel;
		private C1Button cancelButton;
		private C1Button okButton;
		private InputImage infoImage;
		private InputLabel infoLabel;
		private InputRadioButton cancelRadioButton;
		private InputRadioButton recalibrateRadioButton;
		private InputRadioButton recalibratePointsRadioButton;
		private InputLabel fromPointLabel;
		private InputNumericBox fromPointNumericBox;
		private InputLabel toPointLabel;
		private InputNumericBox toPointNumericBox;

		public WSD9FormRecalibration(WSD9Measurements measurements, WSD9Localizer localizer, WSD9Settings settings)
		{
			InitializeComponent();

			Measurements = measurements;
			Localizer = localizer;
			Settings = settings;
		}

		/// <summary>
		/// The culture and texts are set first, then the boxes are filled, and only then is their
		/// enabled state worked out from the default cancel choice.
		/// </summary>
		private void WSD9FormRecalibration_Load(object sender, EventArgs e)
		{
			ChangeTheme();
			Show(Measurements);
			EnableControls();
		}

		private void SetLanguage()
		{
			Text = GetText(HKeyformTitle);

			infoLabel.Text = GetText(HKeyinfoLabel);
			cancelRadioButton.Text = GetText(HKeycancelRadioButton);
			recalibrateRadioButton.Text = GetText(HKeyrecalibrateRadioButton);
			recalibratePointsRadioButton.Text = GetText(HKeyrecalibratePointsRadioButton);
			fromPointLabel.Text = GetText(HKeyfromPointLabel);
			toPointLabel.Text = GetText(HKeytoPointLabel);

			okButton.Text = GetText(HKeyokButton);
			cancelButton.Text = GetText(HKeycancelButton);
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

			// This changes the culture of the whole UI thread, not just of this form.
			Thread.CurrentThread.CurrentCulture = new CultureInfo(Settings.UICultureName);

			SetLanguage();
		}

		public WSD9Measurements Measurements { get; private set; }
		public WSD9Localizer Localizer { get; private set; }
		public WSD9Settings Settings { get; private set; }

		/// <summary>
		/// Returns false and leaves the controls untouched when measurements is null. Example: with
		/// Count 10 and the first uncalibrated point at Index 4, From shows 5 and To shows 10; when
		/// there is no such point, or it is at Index 0, From shows 1.
		/// </summary>
		private bool Show(WSD9Measurements measurements)
		{
			bool res = false;

			if (measurements == null)
				return res;

			// Blocks cancelRadioButton_SelectedIndexChanged while Checked and the box values are
			// being set.
			FormLoad = true;

			cancelRadioButton.Checked = true;

			fromPointNumericBox.Minimum = 0;
			fromPointNumericBox.Maximum = measurements.Count;
			fromPointNumericBox.Increment = 1;

			toPointNumericBox.Minimum = 0;
			toPointNumericBox.Maximum = measurements.Count;
			toPointNumericBox.Increment = 1;

			var z = Measurements.GetFirstNotCalibratedPoint;

			if (z == null || z.Index == 0)
			{
				fromPointNumericBox.Value = 1;
				toPointNumericBox.Value = measurements.Count;
			}
			else
			{
				fromPointNumericBox.Value = z.Index + 1;
				toPointNumericBox.Value = measurements.Count;
			}

			FormLoad = false;
			res = true;
			return res;
		}

		/// <summary>
		/// Only the range choice lets the user edit the From and To boxes.
		/// </summary>
		private void EnableControls()
		{
			if (cancelRadioButton.Checked)
			{
				fromPointNumericBox.Enabled = false;
				toPointNumericBox.Enabled = false;
			}
			else
				if (recalibrateRadioButton.Checked)
				{
					fromPointNumericBox.Enabled = false;
					toPointNumericBox.Enabled = false;
				}
				else
				{
					fromPointNumericBox.Enabled = true;
					toPointNumericBox.Enabled = true;
				}
		}

		public RecalibrationChoices RecalibrationResult { get; set; }

		/// <summary>
		/// Turns the 1-based number shown into a 0-based index. After a cancel the box holds 0, so
		/// this returns -1.
		/// </summary>
		public int FromPoint 
		{
			get { return (int)fromPointNumericBox.Value - 1; }
		}

		public int ToPoint
		{
			get { return (int)toPointNumericBox.Value - 1; }
		}

		/// <summary>
		/// A full recalibration sets the boxes to 1 and Count, so FromPoint and ToPoint become 0
		/// and Count-1. The range choice keeps the values the user entered.
		/// </summary>
		private void Save()
		{
			if (cancelRadioButton.Checked)
			{
				RecalibrationResult = RecalibrationChoices.Cancel;

				fromPointNumericBox.Value = 0;
				toPointNumericBox.Value = 0;
			}
			else
				if (recalibrateRadioButton.Checked)
				{
					RecalibrationResult = RecalibrationChoices.FullRecalibration;

					fromPointNumericBox.Value = 1;
					toPointNumericBox.Value = Measurements.Count;
				}
				else
				{
					RecalibrationResult = RecalibrationChoices.RecalibrationBetweenPoints;
				}
		}

		private bool FormLoad { get; set; }

		/// <summary>
		/// This is the only radio event wired in InitializeComponent; it recomputes the enabled
		/// state of the boxes.
		/// </summary>
		private void cancelRadioButton_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (FormLoad) return;

			EnableControls();
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			Save();

			DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// This button is also the form's CancelButton, so pressing Escape goes through this reset
		/// as well.
		/// </summary>
		private void cancelButton_Click(object sender, EventArgs e)
		{
			RecalibrationResult = RecalibrationChoices.Cancel;

			fromPointNumericBox.Value = 0;
			toPointNumericBox.Value = 0;

			DialogResult = DialogResult.Cancel;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.appSizer = new C1Sizer();
			this.cancelButton = new C1Button();
			this.okButton = new C1Button();
			this.appInputPanel = new C1InputPanel();
			this.infoImage = new InputImage();
			this.infoLabel = new InputLabel();
			this.cancelRadioButton = new InputRadioButton();
			this.recalibrateRadioButton = new InputRadioButton();
			this.recalibratePointsRadioButton = new InputRadioButton();
			this.fromPointLabel = new InputLabel();
			this.fromPointNumericBox = new InputNumericBox();
			this.toPointLabel = new InputLabel();
			this.toPointNumericBox = new InputNumericBox();
			((System.ComponentModel.ISupportInitialize)(this.appSizer)).BeginInit();
			this.appSizer.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.cancelButton)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.okButton)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.appInputPanel)).BeginInit();
			this.SuspendLayout();
			// 
			// appSizer
			// 
			this.appSizer.Controls.Add(this.cancelButton);
			this.appSizer.Controls.Add(this.okButton);
			this.appSizer.Controls.Add(this.appInputPanel);
			this.appSizer.Dock = DockStyle.Fill;
			this.appSizer.GridDefinition = "83.4080717488789:False:False;11.2107623318386:False:True;\t52.9745042492918:False:False;21.2464589235127:False:True;21.2464589235127:False:True;";
			this.appSizer.Location = new Point(0, 0);
			this.appSizer.Name = "appSizer";
			this.appSizer.Size = new Size(353, 223);
			this.appSizer.TabIndex = 0;
			this.appSizer.Text = "c1Sizer1";
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = DialogResult.Cancel;
			this.cancelButton.Location = new Point(274, 194);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new Size(75, 25);
			this.cancelButton.TabIndex = 2;
			this.cancelButton.Text = "Cancel";
			this.cancelButton.UseVisualStyleBackColor = true;
			this.cancelButton.Click += new EventHandler(this.cancelButton_Click);
			// 
			// okButton
			// 
			this.okButton.Location = new Point(195, 194);
			this.okButton.Name = "okButton";
			this.okButton.Size = new Size(75, 25);
			this.okButton.TabIndex = 1;
			this.okButton.Text = "OK";
			this.okButton.UseVisualStyleBackColor = true;
			this.okButton.Click += new EventHandler(this.okButton_Click);
			// 
			// appInputPanel
			// 
			this.appInputPanel.AutoSizeElement = C1.Framework.AutoSizeElement.Both;
			this.appInputPanel.Font = new Font("Segoe UI", 9F);
			this.appInputPanel.Items.Add(this.infoImage);
			this.appInputPanel.Items.Add(this.infoLabel);
			this.appInputPanel.Items.Add(this.cancelRadioButton);
			this.appInputPanel.Items.Add(this.recalibrateRadioButton);
			this.appInputPanel.Items.Add(this.recalibratePointsRadioButton);
			this.appInputPanel.Items.Add(this.fromPointLabel);
			this.appInputPanel.Items.Add(this.fromPointNumericBox);
			this.appInputPanel.Items.Add(this.toPointLabel);
			this.appInputPanel.Items.Add(this.toPointNumericBox);
			this.appInputPanel.Location = new Point(4, 4);
			this.appInputPanel.Name = "appInputPanel";
			this.appInputPanel.Size = new Size(345, 186);
			this.appInputPanel.TabIndex = 0;
			// 
			// infoImage
			// 
			this.infoImage.Break = BreakType.None;
			this.infoImage.Image = global::BrivaNo.Properties.Resources.Info_48x48;
			this.infoImage.ImageScaling = InputImageScaling.Scale;
			this.infoImage.Name = "infoImage";
			// 
			// infoLabel
			// 
			this.infoLabel.Break = BreakType.Row;
			this.infoLabel.Height = 48;
			this.infoLabel.Name = "infoLabel";
			this.infoLabel.Text = "This calibration plan already contains data. What do you want to do?";
			this.infoLabel.Width = 270;
			// 
			// cancelRadioButton
			// 
			this.cancelRadioButton.Checked = true;
			this.cancelRadioButton.GroupName = "CalibrationChoices";
			this.cancelRadioButton.Name = "cancelRadioButton";
			this.cancelRadioButton.Text = "Close the calibration without modifying the data. (Cancel)";
			this.cancelRadioButton.SelectedIndexChanged += new EventHandler(this.cancelRadioButton_SelectedIndexChanged);
			// 
			// recalibrateRadioButton
			// 
			this.recalibrateRadioButton.GroupName = "CalibrationChoices";
			this.recalibrateRadioButton.Name = "recalibrateRadioButton";
			this.recalibrateRadioButton.Text = "Recalibrate the meter. All existing data will be deleted.";
			// 
			// recalibratePointsRadioButton
			// 
			this.recalibratePointsRadioButton.GroupName = "CalibrationChoices";
			this.recalibratePointsRadioButton.Name = "recalibratePointsRadioButton";
			this.recalibratePointsRadioButton.Text = "Recalibrate the meter between these points:";
			// 
			// fromPointLabel
			// 
			this.fromPointLabel.HorizontalAlign = InputContentAlignment.Far;
			this.fromPointLabel.Name = "fromPointLabel";
			this.fromPointLabel.Text = "From:";
			this.fromPointLabel.Width = 80;
			// 
			// fromPointNumericBox
			// 
			this.fromPointNumericBox.Name = "fromPointNumericBox";
			this.fromPointNumericBox.Width = 50;
			// 
			// toPointLabel
			// 
			this.toPointLabel.HorizontalAlign = InputContentAlignment.Far;
			this.toPointLabel.Name = "toPointLabel";
			this.toPointLabel.Text = "To:";
			this.toPointLabel.Width = 80;
			// 
			// toPointNumericBox
			// 
			this.toPointNumericBox.Name = "toPointNumericBox";
			this.toPointNumericBox.Width = 50;
			// 
			// WSD9FormRecalibration
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.BackgroundColor = Color.FromArgb(246, 246, 246);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new Size(353, 223);
			this.Controls.Add(this.appSizer);
			this.FormBorderStyle = FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "WSD9FormRecalibration";
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Recalibration";
			this.VisualStyleHolder = C1.Win.C1Ribbon.VisualStyle.Custom;
			this.Load += new EventHandler(this.WSD9FormRecalibration_Load);
			((System.ComponentModel.ISupportInitialize)(this.appSizer)).EndInit();
			this.appSizer.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.cancelButton)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.okButton)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.appInputPanel)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
