// Stand-in for the ComponentOne RibbonItem base and its item collections: items keep their state and show it through a WinForms ToolStripItem.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1Ribbon
{
    // What holds items at the top: the ribbon, the status bar, the application menu.
    internal interface IRibbonHost
    {
        void ItemsChanged();
        void ItemChanged();
    }

    public class RibbonItem : Component, ISupportInitialize
    {
        private string mText = string.Empty;
        private string mToolTip;
        private bool mEnabled = true;
        private bool mVisible = true;
        private Image mSmallImage;
        private Image mLargeImage;

        internal object Owner;
        internal ToolStripItem View;
        internal bool ViewInMenu;
        internal bool Large;
        internal ToolStrip Strip;

        public event EventHandler Click;

        public string Name { get; set; }
        public string ID { get; set; }
        public object Tag { get; set; }

        public virtual string Text
        {
            get { return mText; }
            set { mText = value ?? string.Empty; Changed(); }
        }

        public string ToolTip
        {
            get { return mToolTip; }
            set { mToolTip = value; Changed(); }
        }

        public bool Enabled
        {
            get { return mEnabled; }
            set
            {
                mEnabled = value;
                Changed();
                // A toolbar's items show its Enabled too.
                if (this is RibbonToolBar)
                    foreach (RibbonItem item in ((RibbonToolBar)this).Items)
                        item.Changed();
            }
        }

        internal bool EnabledInView
        {
            get { return mEnabled && !(Owner is RibbonToolBar && !((RibbonToolBar)Owner).Enabled); }
        }

        public bool Visible
        {
            get { return mVisible; }
            set { mVisible = value; Changed(); }
        }

        public Image SmallImage
        {
            get { return mSmallImage; }
            set { mSmallImage = value; Changed(); }
        }

        public Image LargeImage
        {
            get { return mLargeImage; }
            set { mLargeImage = value; Changed(); }
        }

        public void BeginInit() { }
        public void EndInit() { }

        internal virtual void OnClick(EventArgs e)
        {
            if (Click != null)
                Click(this, e);
        }

        // The status bar that shows this item, if any.
        public C1StatusBar StatusBar
        {
            get { return Host as C1StatusBar; }
        }

        internal IRibbonHost Host
        {
            get
            {
                object o = Owner;
                while (o is RibbonItem)
                    o = ((RibbonItem)o).Owner;
                return o as IRibbonHost;
            }
        }

        // A collection of this item (or of an item below it) changed.
        internal virtual void OnItemsChanged()
        {
            RibbonItem parent = Owner as RibbonItem;
            if (parent != null)
                parent.OnItemsChanged();
            else if (Owner is IRibbonHost)
                ((IRibbonHost)Owner).ItemsChanged();
        }

        internal void Changed()
        {
            UpdateView();
            IRibbonHost host = Host;
            if (host != null)
                host.ItemChanged();
        }

        internal ToolStripItem GetView(bool inMenu)
        {
            if (View == null || ViewInMenu != inMenu)
            {
                if (View != null)
                    View.Dispose();
                ViewInMenu = inMenu;
                View = CreateView(inMenu);
                View.Tag = this;
            }
            UpdateView();
            return View;
        }

        internal virtual ToolStripItem CreateView(bool inMenu)
        {
            ToolStripItem view = inMenu ? (ToolStripItem)new ToolStripMenuItem() : new ToolStripLabel();
            view.Click += delegate { OnClick(EventArgs.Empty); };
            return view;
        }

        internal virtual void UpdateView()
        {
            if (View == null)
                return;
            Image img = Large && mLargeImage != null ? mLargeImage : (mSmallImage ?? mLargeImage);
            string text = mText;
            if (ViewInMenu && text.Length == 0)
                text = mToolTip ?? string.Empty;
            View.Text = text;
            View.ToolTipText = mToolTip;
            View.Enabled = EnabledInView;
            View.Available = mVisible;
            View.Image = img;
            if (img != null && text.Length > 0)
                View.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
            else if (img != null)
                View.DisplayStyle = ToolStripItemDisplayStyle.Image;
            else
                View.DisplayStyle = ToolStripItemDisplayStyle.Text;
            if (Large && img != null && !ViewInMenu)
            {
                View.ImageScaling = ToolStripItemImageScaling.None;
                View.TextImageRelation = TextImageRelation.ImageAboveText;
            }
            else
            {
                View.ImageScaling = ToolStripItemImageScaling.SizeToFit;
                View.TextImageRelation = TextImageRelation.ImageBeforeText;
            }
        }

        // The views shown for this item where it sits in a bar (a toolbar or a toggle group show their items).
        internal virtual void AddBarViews(List<ToolStripItem> target)
        {
            target.Add(GetView(false));
        }

        // Puts the views into a strip; a strip that already shows them is left alone, because a
        // hosted control taken out of a strip and put back may lose its place.
        internal static void SetStripItems(ToolStrip strip, List<ToolStripItem> views)
        {
            bool same = strip.Items.Count == views.Count;
            for (int i = 0; same && i < views.Count; i++)
                same = strip.Items[i] == views[i];
            if (same)
                return;
            strip.SuspendLayout();
            strip.Items.Clear();
            foreach (ToolStripItem view in views)
                strip.Items.Add(view);
            strip.ResumeLayout();
        }

        // The views shown for this item in a drop-down menu.
        internal virtual void AddMenuViews(ToolStripItemCollection target)
        {
            target.Add(GetView(true));
        }

        internal static void FillMenu(ToolStripItemCollection target, RibbonItemCollectionBase items)
        {
            target.Clear();
            foreach (RibbonItem item in items)
                item.AddMenuViews(target);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (View != null)
                    View.Dispose();
                if (Strip != null)
                    Strip.Dispose();
                View = null;
                Strip = null;
            }
            base.Dispose(disposing);
        }
    }

    public class RibbonItemCollectionBase : CollectionBase
    {
        internal readonly object Owner;

        internal RibbonItemCollectionBase(object owner)
        {
            Owner = owner;
        }

        public RibbonItem this[int index]
        {
            get { return (RibbonItem)List[index]; }
        }

        public RibbonItem this[string name]
        {
            get
            {
                int i = IndexOf(name);
                return i < 0 ? null : (RibbonItem)List[i];
            }
        }

        public int Add(RibbonItem item)
        {
            return List.Add(item);
        }

        public void Insert(int index, RibbonItem item)
        {
            List.Insert(index, item);
        }

        public void Remove(RibbonItem item)
        {
            List.Remove(item);
        }

        public bool Contains(RibbonItem item)
        {
            return List.Contains(item);
        }

        public bool Contains(string name)
        {
            return IndexOf(name) >= 0;
        }

        public int IndexOf(RibbonItem item)
        {
            return List.IndexOf(item);
        }

        // Finds an item by its name; an item without that name is looked for by its text.
        public int IndexOf(string name)
        {
            for (int i = 0; i < List.Count; i++)
                if (((RibbonItem)List[i]).Name == name)
                    return i;
            for (int i = 0; i < List.Count; i++)
                if (((RibbonItem)List[i]).Text == name)
                    return i;
            return -1;
        }

        protected override void OnValidate(object value)
        {
            if (!(value is RibbonItem))
                throw new ArgumentException("A RibbonItem is expected.", "value");
        }

        protected override void OnInsertComplete(int index, object value)
        {
            ((RibbonItem)value).Owner = Owner;
            Changed();
        }

        protected override void OnSetComplete(int index, object oldValue, object newValue)
        {
            ((RibbonItem)newValue).Owner = Owner;
            Changed();
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            Changed();
        }

        protected override void OnClearComplete()
        {
            Changed();
        }

        private void Changed()
        {
            if (Owner is RibbonItem)
                ((RibbonItem)Owner).OnItemsChanged();
            else if (Owner is IRibbonHost)
                ((IRibbonHost)Owner).ItemsChanged();
        }
    }

    public class RibbonItemCollection : RibbonItemCollectionBase
    {
        internal RibbonItemCollection(object owner) : base(owner) { }
    }
}
