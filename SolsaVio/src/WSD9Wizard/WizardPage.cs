using System.ComponentModel;
using System.Windows.Forms;

namespace WSD9Wizard
{
    /// <summary>
    /// One step of a Wizard. Only the active page of the wizard is visible.
    /// </summary>
    public class WizardPage : Panel
    {
        private bool mFinishPage = false;

        /// <summary>
        /// On a finish page the wizard's Next button becomes the Finish button
        /// (as it is on the last page).
        /// </summary>
        [DefaultValue(false)]
        public bool FinishPage
        {
            get { return mFinishPage; }
            set
            {
                mFinishPage = value;
                Wizard wizard = Parent as Wizard;
                if (wizard != null)
                    wizard.UpdateButtons();
            }
        }
    }
}
