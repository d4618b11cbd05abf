/*
 * Shows a transmitter's flow rate on a radial gauge and in the status bar. UpdateGauge starts two
 * asynchronous reads, and OnReadComplete handles both, telling them apart by item ID: the
 * percentage moves the pointer, while the flow rate sets the caption and status label. Load
 * applies the theme and saved position, reads once and starts the timer that repeats the reads.
 * Closing stops the timer and saves the position.
 */
using System;
using System.Windows.Forms;
using TelsaVan;

namespace BrivaNo
{
    /// <summary>
    /// Flow rate gauge of the calibrators: the pointer shows the flow rate in percent of the
    /// maximum flow rate, the caption the flow rate in its unit. With InternalUpdating the form
    /// reads both items itself at the given interval.
    /// </summary>
    public class WSD9FormGauge : TelsaVan.ChildRibbonForm
    {
        public enum UpdateModeEnum
        {
            InternalUpdating
        }

        /// <summary>
        /// Section and key under which Localizer looks up the window title in Load; the designer's
        /// "Flow rate" title stays until then.
        /// </summary>
        private const string HSecForm = "WSD9FormGauge";
        private const string HKeyformTitle = "formTitle";
        private const string HKeydlgNoAnswer = "No reply from transmitter";

        /// <summary>
        /// OnReadComplete compares against the percentage ID and treats any other item as the flow
        /// rate.
        /// </summary>
        private const int ITMID_FLOWRATE_PERCENTAGE = 58;
        private const int ITMID_FLOWRATE = 59;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Timer updateTimer;
        private C1.Win.C1Gauge.C1Gauge flowWidgetGauge;
        private C1.Win.C1Gauge.C1RadialGauge flowGauge;
        private C1.Win.C1Gauge.C1GaugeCaption valueCaption;
        private C1.Win.C1Ribbon.C1StatusBar statusBar;
        private C1.Win.C1Ribbon.RibbonLabel valueLabel;

        public WSD9FormGauge(IWSD9Transmitter transmitter, WSD9Settings settings, WSD9Localizer localizer, int interval, UpdateModeEnum updateMode)
        {
            InitializeComponent();
            Transmitter = transmitter;
            Settings = settings;
            Localizer = localizer;
            UpdateMode = updateMode;
            // The WinForms timer takes milliseconds and needs at least 1; it starts only in Load.
            updateTimer.Interval = interval;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        public IWSD9Transmitter Transmitter { get; private set; }
        public WSD9Settings Settings { get; private set; }
        public WSD9Localizer Localizer { get; private set; }
        public UpdateModeEnum UpdateMode { get; private set; }

        /// <summary>
        /// Reads the flow rate and its percentage; the display changes when each read completes.
        /// </summary>
        public void UpdateGauge()
        {
            // Both reads share one callback and may complete in either order; each updates only
            // its own part of the display.
            Transmitter.ReadTxm(Transmitter.Items.GetItem(ITMID_FLOWRATE_PERCENTAGE), OnReadComplete);
            Transmitter.ReadTxm(Transmitter.Items.GetItem(ITMID_FLOWRATE), OnReadComplete);
        }

        private void OnReadComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            // A read can complete after the form is closed and disposed; returning here keeps the
            // callback away from disposed controls.
            if (IsDisposed)
            {
                return;
            }
            // A failed read of either item changes only the status label, so the pointer and
            // caption keep their last values.
            if (e.Result != WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                valueLabel.SmallImage = Properties.Resources.error;
                valueLabel.Text = HKeydlgNoAnswer;
                return;
            }
            WSD9Item item = e.Entry.Item;
            if (item.ItemID == ITMID_FLOWRATE_PERCENTAGE)
            {
                // Shown in the item's display unit (%); the scale runs from 0 to 120.
                flowGauge.Value = Transmitter.ToUnit(item, 0);
            }
            else
            {
                valueCaption.Text = Transmitter.GetItemValue(item);
                valueLabel.SmallImage = Properties.Resources.ok;
                // Reuses the caption text as "TitleForList = value", so both show the same
                // reading.
                valueLabel.Text = string.Format("{0} = {1}", item.TitleForList, valueCaption.Text);
            }
        }

        private void WSD9FormGauge_Load(object sender, EventArgs e)
        {
            Settings.SetWindowTheme(this);
            Settings.LoadWindowPosition(this);
            Text = Localizer.GetText(HSecForm, HKeyformTitle);
            // The first read goes out at once instead of after a full interval.
            UpdateGauge();
            if (UpdateMode == UpdateModeEnum.InternalUpdating)
            {
                updateTimer.Start();
            }
        }

        private void WSD9FormGauge_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Stopping the timer keeps ticks from issuing reads for a closed form.
            updateTimer.Stop();
            Settings.SaveWindowPosition(this);
        }

        private void updateTimer_Tick(object sender, EventArgs e)
        {
            UpdateGauge();
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            C1.Win.C1Gauge.C1GaugeMarks gaugeMarks = new C1.Win.C1Gauge.C1GaugeMarks();
            C1.Win.C1Gauge.C1GaugeLabels gaugeLabels = new C1.Win.C1Gauge.C1GaugeLabels();
            this.valueCaption = new C1.Win.C1Gauge.C1GaugeCaption();
            this.updateTimer = new System.Windows.Forms.Timer(this.components);
            this.flowWidgetGauge = new C1.Win.C1Gauge.C1Gauge();
            this.flowGauge = new C1.Win.C1Gauge.C1RadialGauge();
            this.statusBar = new C1.Win.C1Ribbon.C1StatusBar();
            this.valueLabel = new C1.Win.C1Ribbon.RibbonLabel();
            ((System.ComponentModel.ISupportInitialize)(this.flowWidgetGauge)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBar)).BeginInit();
            this.SuspendLayout();
            // 
            // updateTimer
            // 
            this.updateTimer.Tick += new System.EventHandler(this.updateTimer_Tick);
            // 
            // flowGauge
            // 
            gaugeMarks.Interval = 10D;
            gaugeLabels.Interval = 20D;
            this.valueCaption.CenterPointY = 0.75D;
            this.valueCaption.FontSize = 12;
            this.flowGauge.Decorators.AddRange(new C1.Win.C1Gauge.C1GaugeDecorator[] { gaugeMarks, gaugeLabels });
            this.flowGauge.FaceShapes.AddRange(new C1.Win.C1Gauge.C1GaugeBaseShape[] { this.valueCaption });
            this.flowGauge.Minimum = 0D;
            this.flowGauge.Maximum = 120D;
            this.flowGauge.Name = "flowGauge";
            // 
            // flowWidgetGauge
            // 
            this.flowWidgetGauge.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowWidgetGauge.Gauges.AddRange(new C1.Win.C1Gauge.C1GaugeBase[] { this.flowGauge });
            this.flowWidgetGauge.Name = "flowWidgetGauge";
            this.flowWidgetGauge.Size = new System.Drawing.Size(300, 278);
            // 
            // statusBar
            // 
            this.statusBar.LeftPaneItems.Add(this.valueLabel);
            this.statusBar.Name = "statusBar";
            this.valueLabel.Name = "valueLabel";
            this.valueLabel.SmallImage = Properties.Resources.property;
            // 
            // WSD9FormGauge
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(300, 300);
            this.Controls.Add(this.flowWidgetGauge);
            this.Controls.Add(this.statusBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "WSD9FormGauge";
            this.Text = "Flow rate";
            this.Load += new System.EventHandler(this.WSD9FormGauge_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.WSD9FormGauge_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.flowWidgetGauge)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBar)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
