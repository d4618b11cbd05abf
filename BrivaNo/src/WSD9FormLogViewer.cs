/*
 * Shows a resizable, read-only log window whose lines each start with a timestamp. Callers add
 * text through AppendLog and AppendNewLine and empty it through Clear. The settings object passed
 * to the constructor restores the window position on Load, saves it on FormClosed and supplies the
 * culture used for timestamps, so it must not be null by the time the form loads.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TelsaVan;
using System.Globalization;

using C1.Win.C1Input;
using C1.Win.C1Sizer;

namespace BrivaNo
{
	public class WSD9FormLogViewer : ChildRibbonForm
	{
		/// <summary>
		/// The time part carries milliseconds, for example 14:03:07.250.
		/// </summary>
		private const string TimeInMillisecondsFormat = "HH:mm:ss.fff"; 

		private System.ComponentModel.IContainer components;
		private C1Sizer appSizer;
		private C1Button closeButton;
		private TextBox logTextBox;
		private C1Label infoLabel;

		public WSD9FormLogViewer(string formTitle, string info, string closeText, WSD9Settings settings)
		{
			InitializeComponent();

			Text = formTitle;
			infoLabel.Text = info;

			Settings = settings;
			closeButton.Text = closeText;
			logTextBox.Clear();
		}

		public WSD9Settings Settings { get; private set; }

		private void WSD9FormLogViewer_Load(object sender, EventArgs e)
		{
			Settings.LoadWindowPosition(this);
		}

		private void closeButton_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;
			Close();
		}

		private void WSD9FormLogViewer_FormClosed(object sender, FormClosedEventArgs e)
		{
			Settings.SaveWindowPosition(this);
		}

		public void Clear()
		{
			logTextBox.Clear();

		}

		/// <summary>
		/// With newLine false the text gets its timestamp but no line break, so the next AppendLog
		/// prefix lands on the same line unless AppendNewLine is called first.
		/// </summary>
		public void AppendLog(string text, bool newLine = true)
		{
			string dts = GetTimeStampString();

			if (newLine)
				logTextBox.AppendText(string.Format("{0}{1}{2}", dts, text, Environment.NewLine));
			else
				logTextBox.AppendText(string.Format("{0}{1}", dts, text));
		}

		public void AppendNewLine()
		{
			logTextBox.AppendText(Environment.NewLine);

		}

		/// <summary>
		/// A new CultureInfo is built on each call from Settings.UICultureName, but only the time
		/// part uses it; ToShortDateString formats the date with the current thread culture.
		/// </summary>
		public string GetTimeStampString()
		{
			DateTime dt = DateTime.Now;
			CultureInfo culture = new CultureInfo(Settings.UICultureName);

			return string.Format("{0} {1}: ", dt.Date.ToShortDateString(), dt.ToString(TimeInMillisecondsFormat, culture));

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
			this.closeButton = new C1Button();
			this.logTextBox = new TextBox();
			this.infoLabel = new C1Label();
			((System.ComponentModel.ISupportInitialize)(this.appSizer)).BeginInit();
			this.appSizer.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.closeButton)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.infoLabel)).BeginInit();
			this.SuspendLayout();
			// 
			// appSizer
			// 
			this.appSizer.Controls.Add(this.closeButton);
			this.appSizer.Controls.Add(this.logTextBox);
			this.appSizer.Controls.Add(this.infoLabel);
			this.appSizer.Dock = DockStyle.Fill;
			this.appSizer.GridDefinition = "7.43494423791822:False:True;77.3234200743494:False:False;9.29368029739777:False:True;\t57.6530612244898:False:False;19.1326530612245:False:True;19.1326530612245:False:True;";
			this.appSizer.Location = new Point(0, 0);
			this.appSizer.Name = "appSizer";
			this.appSizer.Size = new Size(392, 269);
			this.appSizer.TabIndex = 0;
			this.appSizer.Text = "c1Sizer1";
			// 
			// closeButton
			// 
			this.closeButton.Location = new Point(313, 240);
			this.closeButton.Name = "closeButton";
			this.closeButton.Size = new Size(75, 25);
			this.closeButton.TabIndex = 2;
			this.closeButton.Text = "Close";
			this.closeButton.UseVisualStyleBackColor = true;
			this.closeButton.Click += new EventHandler(this.closeButton_Click);
			// 
			// logTextBox
			// 
			this.logTextBox.Location = new Point(4, 28);
			this.logTextBox.Multiline = true;
			this.logTextBox.Name = "logTextBox";
			this.logTextBox.ReadOnly = true;
			this.logTextBox.ScrollBars = ScrollBars.Both;
			this.logTextBox.Size = new Size(384, 208);
			this.logTextBox.TabIndex = 1;
			// 
			// infoLabel
			// 
			this.infoLabel.BorderStyle = BorderStyle.None;
			this.infoLabel.ForeColor = Color.Black;
			this.infoLabel.Location = new Point(4, 4);
			this.infoLabel.Name = "infoLabel";
			this.infoLabel.Size = new Size(384, 20);
			this.infoLabel.TabIndex = 0;
			this.infoLabel.Tag = null;
			this.infoLabel.TextAlign = ContentAlignment.MiddleLeft;
			this.infoLabel.TextDetached = true;
			// 
			// WSD9FormLogViewer
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(392, 269);
			this.Controls.Add(this.appSizer);
			this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new Size(300, 200);
			this.Name = "WSD9FormLogViewer";
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "WSD9FormLogViewer";
			this.FormClosed += new FormClosedEventHandler(this.WSD9FormLogViewer_FormClosed);
			this.Load += new EventHandler(this.WSD9FormLogViewer_Load);
			((System.ComponentModel.ISupportInitialize)(this.appSizer)).EndInit();
			this.appSizer.ResumeLayout(false);
			this.appSizer.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.closeButton)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.infoLabel)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
