using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace WSD9Wizard
{
    /// <summary>
    /// The project's wizard control: a row of Back, Next (Finish on the last or a finish page)
    /// and Cancel buttons at the bottom, and the active page of Pages filling the rest.
    /// Before a page is left by Back, Next or StepNext, WizardActivePageChanged is raised with
    /// the page being left; cancelling it keeps that page. Finish raises WizardFinished and
    /// Cancel raises WizardCancelled; their handlers close the hosting form.
    /// </summary>
    public class Wizard : UserControl
    {
        /// <summary>
        /// Pages of a wizard. A page added here is added to the wizard's controls if missing.
        /// </summary>
        public class PageCollection : Collection<WizardPage>
        {
            private readonly Wizard mOwner;

            public PageCollection(Wizard owner)
            {
                mOwner = owner;
            }

            public void AddRange(WizardPage[] pages)
            {
                foreach (WizardPage page in pages)
                    Add(page);
            }

            protected override void InsertItem(int index, WizardPage item)
            {
                base.InsertItem(index, item);
                if (!mOwner.Controls.Contains(item))
                    mOwner.Controls.Add(item);
                mOwner.ShowActivePage();
            }

            protected override void RemoveItem(int index)
            {
                base.RemoveItem(index);
                mOwner.ShowActivePage();
            }

            protected override void ClearItems()
            {
                base.ClearItems();
                mOwner.ShowActivePage();
            }
        }

        private const int defButtonBarHeight = 48;
        private const int defButtonSpace = 8;

        private readonly PageCollection mPages;
        private int mPageIndex = 0;

        private readonly Panel mButtonBar;
        private readonly Button mButBack;
        private readonly Button mButNext;
        private readonly Button mButCancel;

        private string mUIStringBack = "< Back";
        private string mUIStringNext = "Next >";
        private string mUIStringCancel = "Cancel";
        private string mUIStringFinish = "Finish";

        /// <summary>
        /// Raised before the active page is left; PageEventArgs.PageIndex is the page being left.
        /// </summary>
        public event PageEventHandler WizardActivePageChanged;

        /// <summary>
        /// Raised when Finish is pressed
        /// </summary>
        public event CancelEventHandler WizardFinished;

        /// <summary>
        /// Raised when Cancel is pressed
        /// </summary>
        public event CancelEventHandler WizardCancelled;

        public Wizard()
        {
            mPages = new PageCollection(this);

            mButtonBar = new Panel();
            mButtonBar.Dock = DockStyle.Bottom;
            mButtonBar.Height = defButtonBarHeight;
            mButtonBar.Paint += new PaintEventHandler(ButtonBar_Paint);

            mButBack = CreateButton(mUIStringBack, new EventHandler(ButBack_Click));
            mButNext = CreateButton(mUIStringNext, new EventHandler(ButNext_Click));
            mButCancel = CreateButton(mUIStringCancel, new EventHandler(ButCancel_Click));
            mButtonBar.Resize += new EventHandler(ButtonBar_Resize);

            Controls.Add(mButtonBar);
            Size = new Size(556, 480);
            LayoutButtons();
            UpdateButtons();
        }

        #region - Public properties -

        /// <summary>
        /// The pages in their step order
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public PageCollection Pages
        {
            get { return mPages; }
        }

        /// <summary>
        /// Index of the active page. Setting it shows that page without raising any event.
        /// </summary>
        public int PageIndex
        {
            get { return mPageIndex; }
            set
            {
                mPageIndex = value;
                ShowActivePage();
            }
        }

        /// <summary>
        /// The active page, null without pages
        /// </summary>
        private WizardPage ActivePage
        {
            get
            {
                if (mPageIndex >= 0 && mPageIndex < mPages.Count)
                    return mPages[mPageIndex];
                return null;
            }
        }

        public string UIStringBack
        {
            get { return mUIStringBack; }
            set { mUIStringBack = value; UpdateButtons(); }
        }

        public string UIStringNext
        {
            get { return mUIStringNext; }
            set { mUIStringNext = value; UpdateButtons(); }
        }

        public string UIStringCancel
        {
            get { return mUIStringCancel; }
            set { mUIStringCancel = value; UpdateButtons(); }
        }

        public string UIStringFinish
        {
            get { return mUIStringFinish; }
            set { mUIStringFinish = value; UpdateButtons(); }
        }

        #endregion

        #region - Public methods -

        /// <summary>
        /// Steps to the next page, the same way as the Next button does
        /// </summary>
        public void StepNext()
        {
            Step(WizardStepDirectionEnum.Next);
        }

        /// <summary>
        /// Shows the page at PageIndex again and redraws
        /// </summary>
        public override void Refresh()
        {
            ShowActivePage();
            base.Refresh();
        }

        #endregion

        #region - Stepping -

        /// <summary>
        /// True when the Next button finishes the wizard on the active page
        /// </summary>
        private bool IsFinishStep()
        {
            WizardPage page = ActivePage;
            return mPages.Count == 0 || mPageIndex >= mPages.Count - 1 || (page != null && page.FinishPage);
        }

        private bool Step(WizardStepDirectionEnum direction)
        {
            int target = (direction == WizardStepDirectionEnum.Back) ? mPageIndex - 1 : mPageIndex + 1;
            if (target < 0 || target >= mPages.Count)
                return false;

            PageEventArgs e = new PageEventArgs(mPageIndex, direction);
            if (WizardActivePageChanged != null)
                WizardActivePageChanged(this, e);
            if (e.Cancel)
                return false;

            PageIndex = target;
            return true;
        }

        private void Finish()
        {
            CancelEventArgs e = new CancelEventArgs();
            if (WizardFinished != null)
                WizardFinished(this, e);
        }

        private void Cancel()
        {
            CancelEventArgs e = new CancelEventArgs();
            if (WizardCancelled != null)
                WizardCancelled(this, e);
        }

        private void ButBack_Click(object sender, EventArgs e)
        {
            Step(WizardStepDirectionEnum.Back);
        }

        private void ButNext_Click(object sender, EventArgs e)
        {
            if (IsFinishStep())
                Finish();
            else
                Step(WizardStepDirectionEnum.Next);
        }

        private void ButCancel_Click(object sender, EventArgs e)
        {
            Cancel();
        }

        #endregion

        #region - Pages and buttons -

        /// <summary>
        /// Shows the active page and hides the other pages among the wizard's controls
        /// </summary>
        internal void ShowActivePage()
        {
            WizardPage active = ActivePage;
            foreach (Control control in Controls)
            {
                WizardPage page = control as WizardPage;
                if (page != null)
                    page.Visible = (page == active);
            }
            if (active != null)
                active.BringToFront();
            UpdateButtons();
        }

        internal void UpdateButtons()
        {
            if (mButNext == null)
                return;
            mButBack.Text = mUIStringBack;
            mButCancel.Text = mUIStringCancel;
            mButNext.Text = IsFinishStep() ? mUIStringFinish : mUIStringNext;
            mButBack.Enabled = mPageIndex > 0 && mPageIndex < mPages.Count;
            mButNext.Enabled = mPages.Count > 0;
        }

        private Button CreateButton(string text, EventHandler click)
        {
            Button button = new Button();
            button.Text = text;
            button.Size = new Size(80, 24);
            button.UseVisualStyleBackColor = true;
            button.Click += click;
            mButtonBar.Controls.Add(button);
            return button;
        }

        private void LayoutButtons()
        {
            int top = (mButtonBar.Height - mButCancel.Height) / 2 + 1;
            int left = mButtonBar.Width - defButtonSpace - mButCancel.Width;
            mButCancel.Location = new Point(left, top);
            left -= defButtonSpace + mButNext.Width;
            mButNext.Location = new Point(left, top);
            left -= mButBack.Width;
            mButBack.Location = new Point(left, top);
        }

        private void ButtonBar_Resize(object sender, EventArgs e)
        {
            LayoutButtons();
        }

        private void ButtonBar_Paint(object sender, PaintEventArgs e)
        {
            // etched line between the page and the buttons
            e.Graphics.DrawLine(SystemPens.ControlDark, 0, 0, mButtonBar.Width, 0);
            e.Graphics.DrawLine(SystemPens.ControlLightLight, 0, 1, mButtonBar.Width, 1);
        }

        /// <summary>
        /// Pages dock into the space above the button bar: the bar stays last in the z-order,
        /// so it is docked first.
        /// </summary>
        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (e.Control is WizardPage)
            {
                mButtonBar.SendToBack();
                ShowActivePage();
            }
        }

        #endregion
    }
}
