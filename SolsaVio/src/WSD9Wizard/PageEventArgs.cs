using System.ComponentModel;

namespace WSD9Wizard
{
    /// <summary>
    /// The way the wizard is about to step from its active page.
    /// </summary>
    public enum WizardStepDirectionEnum
    {
        /// <summary>
        /// Back button: to the previous page
        /// </summary>
        Back,
        /// <summary>
        /// Next button or StepNext: to the following page
        /// </summary>
        Next,
        /// <summary>
        /// Same step as Next; the callers name the forward step also Forward and PageCommit
        /// </summary>
        Forward = Next,
        /// <summary>
        /// Same step as Next: the active page is committed and left forward
        /// </summary>
        PageCommit = Next
    }

    /// <summary>
    /// Raised before the wizard leaves its active page. PageIndex is the page being left;
    /// setting Cancel keeps the wizard on it.
    /// </summary>
    public class PageEventArgs : CancelEventArgs
    {
        public PageEventArgs(int pageIndex, WizardStepDirectionEnum direction)
        {
            PageIndex = pageIndex;
            Direction = direction;
        }

        /// <summary>
        /// Index of the page being left
        /// </summary>
        public int PageIndex { get; private set; }

        /// <summary>
        /// Direction of the step
        /// </summary>
        public WizardStepDirectionEnum Direction { get; private set; }
    }

    public delegate void PageEventHandler(object sender, PageEventArgs e);
}
