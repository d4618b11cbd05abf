// Stand-in for the ComponentOne ribbon buttons: RibbonButton, RibbonToggleButton, RibbonToggleGroup and RibbonSplitButton.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace C1.Win.C1Ribbon
{
    public class RibbonButton : RibbonItem
    {
        public bool AllowSelection { get; set; }

        internal override ToolStripItem CreateView(bool inMenu)
        {
            ToolStripItem view = inMenu ? (ToolStripItem)new ToolStripMenuItem() : new ToolStripButton();
            view.Click += delegate { OnClick(EventArgs.Empty); };
            return view;
        }
    }

    public class RibbonToggleButton : RibbonButton
    {
        private bool mPressed;

        public event EventHandler PressedChanged;

        public bool Pressed
        {
            get { return mPressed; }
            set
            {
                if (mPressed == value)
                    return;
                mPressed = value;
                RibbonToggleGroup group = Owner as RibbonToggleGroup;
                if (value && group != null)
                {
                    foreach (RibbonItem item in group.Items)
                    {
                        RibbonToggleButton other = item as RibbonToggleButton;
                        if (other != null && other != this)
                            other.Pressed = false;
                    }
                }
                UpdateView();
                if (PressedChanged != null)
                    PressedChanged(this, EventArgs.Empty);
            }
        }

        internal override void OnClick(EventArgs e)
        {
            RibbonToggleGroup group = Owner as RibbonToggleGroup;
            if (!(mPressed && group != null && !group.AllowAllButtonsUp))
                Pressed = !mPressed;
            base.OnClick(e);
        }

        internal override void UpdateView()
        {
            base.UpdateView();
            if (View is ToolStripButton)
                ((ToolStripButton)View).Checked = mPressed;
            else if (View is ToolStripMenuItem)
                ((ToolStripMenuItem)View).Checked = mPressed;
        }
    }

    public class RibbonToggleGroup : RibbonItem
    {
        public RibbonToggleGroup()
        {
            Items = new RibbonItemCollection(this);
            AllowAllButtonsUp = true;
        }

        public RibbonItemCollection Items { get; private set; }
        public bool AllowAllButtonsUp { get; set; }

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

    public class RibbonSplitButton : RibbonButton
    {
        public RibbonSplitButton()
        {
            Items = new RibbonItemCollection(this);
        }

        public RibbonItemCollection Items { get; private set; }

        public event EventHandler DropDown;

        // The drop-down is filled when it opens, so a change of the items needs no rebuild of the ribbon.
        internal override void OnItemsChanged()
        {
        }

        internal override ToolStripItem CreateView(bool inMenu)
        {
            ToolStripDropDownItem view;
            if (inMenu)
            {
                view = new ToolStripMenuItem();
                view.Click += delegate { OnClick(EventArgs.Empty); };
            }
            else
            {
                ToolStripSplitButton split = new ToolStripSplitButton();
                split.ButtonClick += delegate { OnClick(EventArgs.Empty); };
                view = split;
            }
            view.DropDownOpening += delegate
            {
                if (DropDown != null)
                    DropDown(this, EventArgs.Empty);
                FillMenu(view.DropDownItems, Items);
            };
            FillMenu(view.DropDownItems, Items);
            return view;
        }
    }
}
