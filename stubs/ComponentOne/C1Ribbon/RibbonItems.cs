// Stand-in for the ComponentOne ribbon items: RibbonComboBox, RibbonEditBox, RibbonTextBox, RibbonLabel, RibbonSeparator, RibbonProgressBar, RibbonControlHost, RibbonToolBar and RibbonListItem.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace C1.Win.C1Ribbon
{
    public class RibbonComboBox : RibbonItem
    {
        private int mSelectedIndex = -1;
        private int mTextAreaWidth = 120;
        private bool mUpdating;
        private ToolStripComboBox mCombo;

        public RibbonComboBox()
        {
            Items = new RibbonItemCollection(this);
        }

        public RibbonItemCollection Items { get; private set; }

        public event EventHandler SelectedIndexChanged;
        public event KeyEventHandler KeyDown;

        public override string Text
        {
            get { return mCombo != null ? mCombo.Text : base.Text; }
            set { base.Text = value; }
        }

        public int SelectedIndex
        {
            get { return mSelectedIndex; }
            set
            {
                if (value < -1 || value >= Items.Count)
                    throw new ArgumentOutOfRangeException("value");
                if (value == mSelectedIndex)
                    return;
                mSelectedIndex = value;
                if (value >= 0)
                    base.Text = Items[value].Text;
                if (SelectedIndexChanged != null)
                    SelectedIndexChanged(this, EventArgs.Empty);
            }
        }

        public RibbonButton SelectedItem
        {
            get { return mSelectedIndex >= 0 && mSelectedIndex < Items.Count ? Items[mSelectedIndex] as RibbonButton : null; }
            set
            {
                int i = value == null ? -1 : Items.IndexOf(value);
                if (value != null && i < 0)
                    throw new ArgumentException("The item is not in the list.", "value");
                SelectedIndex = i;
            }
        }

        public int TextAreaWidth
        {
            get { return mTextAreaWidth; }
            set { mTextAreaWidth = value; Changed(); }
        }

        // The edit control of the combo box.
        public Control TextBox
        {
            get { return ((ToolStripComboBox)GetView(false)).ComboBox; }
        }

        internal override void OnItemsChanged()
        {
            if (mSelectedIndex >= Items.Count)
                mSelectedIndex = -1;
            UpdateView();
        }

        internal override ToolStripItem CreateView(bool inMenu)
        {
            mCombo = new ToolStripComboBox();
            mCombo.DropDownStyle = ComboBoxStyle.DropDown;
            mCombo.SelectedIndexChanged += delegate
            {
                if (!mUpdating && mCombo.SelectedIndex >= 0)
                    SelectedIndex = mCombo.SelectedIndex;
            };
            mCombo.TextChanged += delegate
            {
                if (mUpdating)
                    return;
                // Text typed over the chosen entry leaves no entry chosen.
                if (mSelectedIndex >= 0 && mCombo.Text != Items[mSelectedIndex].Text)
                    mSelectedIndex = -1;
                base.Text = mCombo.Text;
            };
            mCombo.KeyDown += delegate(object sender, KeyEventArgs e)
            {
                if (KeyDown != null)
                    KeyDown(this, e);
            };
            return mCombo;
        }

        internal override void UpdateView()
        {
            if (mCombo == null)
                return;
            mUpdating = true;
            try
            {
                // Entries already shown in the same order stay; the rest are added.
                int shown = Math.Min(mCombo.Items.Count, Items.Count);
                for (int i = 0; i < shown; i++)
                {
                    if ((string)mCombo.Items[i] != Items[i].Text)
                    {
                        shown = i;
                        break;
                    }
                }
                if (shown < mCombo.Items.Count)
                {
                    mCombo.SelectedIndex = -1;
                    while (mCombo.Items.Count > shown)
                        mCombo.Items.RemoveAt(mCombo.Items.Count - 1);
                }
                for (int i = shown; i < Items.Count; i++)
                    mCombo.Items.Add(Items[i].Text);
                if (mCombo.SelectedIndex != mSelectedIndex)
                    mCombo.SelectedIndex = mSelectedIndex;
                if (mCombo.Text != base.Text)
                    mCombo.Text = base.Text;
                if (mCombo.Width != mTextAreaWidth)
                    mCombo.Width = mTextAreaWidth;
                mCombo.ToolTipText = ToolTip;
                mCombo.Enabled = Enabled;
                mCombo.Available = Visible;
                // Under Mono an unavailable strip item leaves its hosted control on screen.
                mCombo.Control.Visible = Visible;
            }
            finally
            {
                mUpdating = false;
            }
        }
    }

    public class RibbonEditBox : RibbonItem
    {
        private int mTextAreaWidth = 120;
        private ToolStripTextBox mBox;

        public event KeyEventHandler KeyDown;

        public override string Text
        {
            get { return mBox != null ? mBox.Text : base.Text; }
            set { base.Text = value; }
        }

        public int TextAreaWidth
        {
            get { return mTextAreaWidth; }
            set { mTextAreaWidth = value; Changed(); }
        }

        public Control TextBox
        {
            get { return ((ToolStripTextBox)GetView(false)).TextBox; }
        }

        internal override ToolStripItem CreateView(bool inMenu)
        {
            mBox = new TextBoxView();
            mBox.TextChanged += delegate { base.Text = mBox.Text; };
            mBox.KeyDown += delegate(object sender, KeyEventArgs e)
            {
                if (KeyDown != null)
                    KeyDown(this, e);
            };
            return mBox;
        }

        internal override void UpdateView()
        {
            if (mBox == null)
                return;
            if (mBox.Text != base.Text)
                mBox.Text = base.Text;
            if (mBox.Width != mTextAreaWidth)
                mBox.Width = mTextAreaWidth;
            mBox.ToolTipText = ToolTip;
            mBox.Enabled = Enabled;
            mBox.Available = Visible;
            mBox.Control.Visible = Visible;
        }
    }

    // A strip text box that keeps the width it is given.
    internal class TextBoxView : ToolStripTextBox
    {
        public override System.Drawing.Size GetPreferredSize(System.Drawing.Size constrainingSize)
        {
            return new System.Drawing.Size(Width, base.GetPreferredSize(constrainingSize).Height);
        }
    }

    public class RibbonTextBox : RibbonItem
    {
        private bool mReadOnly;
        private ToolStripTextBox mBox;

        public bool ReadOnly
        {
            get { return mReadOnly; }
            set { mReadOnly = value; Changed(); }
        }

        public override string Text
        {
            get { return mBox != null ? mBox.Text : base.Text; }
            set { base.Text = value; }
        }

        internal override ToolStripItem CreateView(bool inMenu)
        {
            mBox = new TextBoxView();
            mBox.TextChanged += delegate { base.Text = mBox.Text; };
            return mBox;
        }

        internal override void UpdateView()
        {
            if (mBox == null)
                return;
            if (mBox.Text != base.Text)
                mBox.Text = base.Text;
            mBox.ReadOnly = mReadOnly;
            mBox.ToolTipText = ToolTip;
            mBox.Enabled = Enabled;
            mBox.Available = Visible;
        }
    }

    public class RibbonLabel : RibbonItem
    {
        public RibbonLabel() { }

        public RibbonLabel(string text)
        {
            Text = text;
        }

        /// <summary>
        /// MaxTextWidth is only stored and never reaches the view, so long label text is not
        /// limited to that width as it is in C1Ribbon.
        /// </summary>
        public int MaxTextWidth { get; set; }
    }

    public class RibbonSeparator : RibbonItem
    {
        internal override ToolStripItem CreateView(bool inMenu)
        {
            return new ToolStripSeparator();
        }

        internal override void UpdateView()
        {
            if (View != null)
                View.Available = Visible;
        }
    }

    public class RibbonProgressBar : RibbonItem
    {
        private int mMinimum;
        private int mMaximum = 100;
        private int mValue;
        private int mWidth = 100;

        public int Minimum
        {
            get { return mMinimum; }
            set { mMinimum = value; Changed(); }
        }

        public int Maximum
        {
            get { return mMaximum; }
            set { mMaximum = value; Changed(); }
        }

        public int Value
        {
            get { return mValue; }
            set
            {
                if (value < mMinimum || value > mMaximum)
                    throw new ArgumentOutOfRangeException("value");
                mValue = value;
                UpdateView();
            }
        }

        public int Width
        {
            get { return mWidth; }
            set { mWidth = value; Changed(); }
        }

        internal override ToolStripItem CreateView(bool inMenu)
        {
            ToolStripProgressBar bar = new ToolStripProgressBar();
            bar.AutoSize = false;
            return bar;
        }

        internal override void UpdateView()
        {
            ToolStripProgressBar bar = View as ToolStripProgressBar;
            if (bar == null)
                return;
            bar.Minimum = Math.Min(mMinimum, mMaximum);
            bar.Maximum = mMaximum;
            bar.Value = mValue;
            bar.Width = mWidth;
            bar.ToolTipText = ToolTip;
            bar.Available = Visible;
        }
    }

    public class RibbonControlHost : RibbonItem
    {
        public RibbonControlHost(Control control)
        {
            Control = control;
        }

        public Control Control { get; private set; }

        public int Width { get { return Control.Width; } set { Control.Width = value; } }

        internal override ToolStripItem CreateView(bool inMenu)
        {
            return new ToolStripControlHost(Control);
        }

        internal override void UpdateView()
        {
            if (View == null)
                return;
            View.ToolTipText = ToolTip;
            View.Enabled = EnabledInView;
            View.Available = Visible;
        }
    }

    public class RibbonToolBar : RibbonItem
    {
        public RibbonToolBar()
        {
            Items = new RibbonItemCollection(this);
        }

        public RibbonItemCollection Items { get; private set; }

        internal override void AddBarViews(List<ToolStripItem> target)
        {
            foreach (RibbonItem item in Items)
                item.AddBarViews(target);
        }

        internal override void AddMenuViews(ToolStripItemCollection target)
        {
            foreach (RibbonItem item in Items)
                item.AddMenuViews(target);
        }
    }

    public class RibbonListItem : RibbonItem
    {
        public RibbonListItem()
        {
            Items = new RibbonItemCollection(this);
            AllowSelection = true;
        }

        public RibbonListItem(RibbonItem item) : this()
        {
            Items.Add(item);
        }

        public RibbonItemCollection Items { get; private set; }
        public bool AllowSelection { get; set; }

        internal override ToolStripItem CreateView(bool inMenu)
        {
            if (Items.Count == 1 && Items[0] is RibbonSeparator)
                return new ToolStripSeparator();
            if (!AllowSelection)
                return new ToolStripLabel();
            ToolStripMenuItem view = new ToolStripMenuItem();
            view.Click += delegate { OnClick(EventArgs.Empty); };
            view.DropDownOpening += delegate { FillActions(view); };
            FillActions(view);
            return view;
        }

        // The entry shows the text and image of its labels; its buttons open from the entry as a sub menu.
        private void FillActions(ToolStripMenuItem view)
        {
            view.DropDownItems.Clear();
            foreach (RibbonItem item in Items)
                if (item is RibbonButton)
                    item.AddMenuViews(view.DropDownItems);
        }

        internal override void UpdateView()
        {
            if (View == null)
                return;
            string text = string.Empty;
            System.Drawing.Image image = null;
            foreach (RibbonItem item in Items)
            {
                if (item is RibbonLabel)
                {
                    text = text.Length == 0 ? item.Text : text + " " + item.Text;
                    if (image == null)
                        image = item.SmallImage;
                }
            }
            if (!(View is ToolStripSeparator))
            {
                View.Text = text;
                View.Image = SmallImage ?? image;
            }
            View.ToolTipText = ToolTip;
            View.Enabled = EnabledInView;
            View.Available = Visible;
        }
    }
}
