using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TelsaVan
{
    /// <summary>
    /// Base form for child windows; picks the window icon from the application variant and repaints
    /// when focus changes.
    /// </summary>
    public class ChildRibbonForm : C1.Win.C1Ribbon.C1RibbonForm
    {
        private System.ComponentModel.IContainer components;
        public bool BeingDisposed = false;

        public ChildRibbonForm()
        {
            InitializeComponent();

            switch (WSD9AppVersion.AppVersion)
            {
                case WSD9AppVersion.AppVersionEnum.SYRINEXVersion:
                    this.Icon = TelsaVan.Properties.Resources.winsd9_form_icon;
                    break;

                case WSD9AppVersion.AppVersionEnum.FMDVersion:
                    this.Icon = TelsaVan.Properties.Resources.winsd9_form_icon;
                    break;

                case WSD9AppVersion.AppVersionEnum.RFIVersion:
                    this.Icon = TelsaVan.Properties.Resources.winsd9_badger_icon;
                    break;

                default:
                    this.Icon = TelsaVan.Properties.Resources.winsd9_form_icon;
                    break;
            }
        }

        /// <summary>
        /// Repaint on activation and deactivation so the ribbon caption redraws in the focused or
        /// unfocused style.
        /// </summary>
        private void ChildRibbonForm_Activated(object sender, EventArgs e)
        {
            Refresh();
        }

        private void ChildRibbonForm_Deactivate(object sender, EventArgs e)
        {
            Refresh();
        }

        protected override void Dispose(bool disposing)
        {
            // Set before any disposal work so code running during teardown can check the flag and
            // avoid touching released controls.
            BeingDisposed = true;

            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ChildRibbonForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(273, 233);
            this.Name = "ChildRibbonForm";
            this.Text = "ChildRibbonForm";
            this.Activated += new System.EventHandler(this.ChildRibbonForm_Activated);
            this.Deactivate += new System.EventHandler(this.ChildRibbonForm_Deactivate);
            this.ResumeLayout(false);
        }
    }
}
