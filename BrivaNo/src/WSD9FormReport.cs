/*
 * Hosts a report object and a viewer that fills the window, both reached through read-only
 * properties. When Settings is assigned, it applies the theme and restores the window position on
 * load, and saves the position on close.
 */
using System;
using System.Windows.Forms;
using TelsaVan;

namespace BrivaNo
{
    /// <summary>
    /// Window of the calibration report: holds the report and shows it in a viewer that prints and
    /// exports it. WSD9CalibrationReport loads and fills the report.
    /// </summary>
    public class WSD9FormReport : TelsaVan.ChildRibbonForm
    {
        private System.ComponentModel.IContainer components = null;
        private C1.Win.FlexReport.C1FlexReport reportControl;
        private C1.Win.FlexViewer.C1FlexViewer printPreviewControl;

        public WSD9FormReport()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Optional: when null, the form keeps its default theme, opens centered on its parent and
        /// saves no position.
        /// </summary>
        public WSD9Settings Settings { get; set; }

        public C1.Win.FlexReport.C1FlexReport ReportControl
        {
            get { return reportControl; }
        }

        /// <summary>
        /// The viewer is docked to fill the form, so it resizes with the window.
        /// </summary>
        public C1.Win.FlexViewer.C1FlexViewer PrintPreviewControl
        {
            get { return printPreviewControl; }
        }

        private void WSD9FormReport_Load(object sender, EventArgs e)
        {
            if (Settings != null)
            {
                Settings.SetWindowTheme(this);
                Settings.LoadWindowPosition(this);
            }
        }

        private void WSD9FormReport_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (Settings != null)
            {
                Settings.SaveWindowPosition(this);
            }
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.reportControl = new C1.Win.FlexReport.C1FlexReport();
            this.printPreviewControl = new C1.Win.FlexViewer.C1FlexViewer();
            this.SuspendLayout();
            // 
            // printPreviewControl
            // 
            this.printPreviewControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.printPreviewControl.Location = new System.Drawing.Point(0, 0);
            this.printPreviewControl.Name = "printPreviewControl";
            this.printPreviewControl.Size = new System.Drawing.Size(784, 562);
            this.printPreviewControl.TabIndex = 0;
            // 
            // WSD9FormReport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 562);
            this.Controls.Add(this.printPreviewControl);
            this.Name = "WSD9FormReport";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Report";
            this.Load += new System.EventHandler(this.WSD9FormReport_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.WSD9FormReport_FormClosed);
            this.ResumeLayout(false);
        }
    }
}
