/*
 * Child ribbon window that owns a FlexReport component and a FlexViewer docked to fill the whole
 * client area. It exposes both through read-only properties, so a caller can load and render a
 * report and then display it. On load it applies the window theme and restores the saved position.
 * On close it saves the position.
 */
using System;
using System.Windows.Forms;

namespace BrateTra
{
    /// <summary>
    /// Window of the graph report: holds the report that GraphReport loads and fills, and shows it
    /// in a viewer that prints it.
    /// </summary>
    public class ReportForm : TelsaVan.ChildRibbonForm
    {
        private System.ComponentModel.IContainer components = null;
        private C1.Win.FlexReport.C1FlexReport reportControl;
        private C1.Win.FlexViewer.C1FlexViewer printPreviewControl;

        public ReportForm()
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

        public C1.Win.FlexReport.C1FlexReport ReportControl
        {
            get { return reportControl; }
        }

        public C1.Win.FlexViewer.C1FlexViewer PrintPreviewControl
        {
            get { return printPreviewControl; }
        }

        private void ReportForm_Load(object sender, EventArgs e)
        {
            // Globals.Settings can be null, and then the form keeps its designer size, centred on
            // the parent, with no theme and nothing saved.
            if (Globals.Settings != null)
            {
                Globals.Settings.SetWindowTheme(this);
                Globals.Settings.LoadWindowPosition(this);
            }
        }

        private void ReportForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (Globals.Settings != null)
            {
                Globals.Settings.SaveWindowPosition(this);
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
            // ReportForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 562);
            this.Controls.Add(this.printPreviewControl);
            this.Name = "ReportForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Report";
            this.Load += new System.EventHandler(this.ReportForm_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ReportForm_FormClosed);
            this.ResumeLayout(false);
        }
    }
}
