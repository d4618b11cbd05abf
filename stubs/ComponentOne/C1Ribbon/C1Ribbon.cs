// Stand-in for the ComponentOne C1Ribbon control with its tabs, groups, application menu and quick access toolbar, drawn with WinForms ToolStrips.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1Ribbon
{
    public class C1Ribbon : Control, ISupportInitialize, IRibbonHost
    {
        private const int HeaderHeight = 25;
        private const int BodyHeight = 94;
        private const int GroupCaptionHeight = 16;

        private readonly ToolStrip mHeader;
        private readonly Panel mBody;
        private readonly ContextMenuStrip mQatMenu;
        private readonly List<ToolStripItem> mOwnHeaderItems = new List<ToolStripItem>();
        private RibbonApplicationMenu mApplicationMenu;
        private RibbonTab mSelectedTab;
        private string mQatItemNames = string.Empty;
        private RibbonItem mMenuTarget;
        private bool mRebuildPending;
        private bool mLayoutPending;

        public C1Ribbon()
        {
            Tabs = new RibbonTabCollection(this);
            mHeader = new ToolStrip();
            mHeader.GripStyle = ToolStripGripStyle.Hidden;
            mHeader.Dock = DockStyle.Top;
            mHeader.CanOverflow = false;
            mHeader.MouseUp += OnStripMouseUp;
            mBody = new Panel();
            mBody.Dock = DockStyle.Fill;
            Controls.Add(mBody);
            Controls.Add(mHeader);
            mQatMenu = new ContextMenuStrip();
            mQatMenu.Items.Add(new ToolStripMenuItem(string.Empty, null, delegate { ToggleQat(mMenuTarget); }));
            Dock = DockStyle.Top;
            Height = HeaderHeight + BodyHeight;
        }

        public RibbonTabCollection Tabs { get; private set; }
        /// <summary>
        /// QatHolder and the top, bottom and config toolbar holders are only stored in this stub
        /// and are never shown. The header builds its quick access buttons from QatItemNames alone,
        /// unlike C1Ribbon, which shows the items of its quick access toolbar.
        /// </summary>
        public RibbonQat QatHolder { get; set; }
        public RibbonTopToolBar TopToolBarHolder { get; set; }
        public RibbonBottomToolBar BottomToolBarHolder { get; set; }
        public RibbonConfigToolBar ConfigToolBarHolder { get; set; }
        public C1.Framework.AutoSizeElement AutoSizeElement { get; set; }
        /// <summary>
        /// VisualStyle is only stored in this stub and changes nothing that is drawn, unlike
        /// C1Ribbon, which restyles itself by it.
        /// </summary>
        public VisualStyle VisualStyle { get; set; }

        public RibbonApplicationMenu ApplicationMenuHolder
        {
            get { return mApplicationMenu; }
            set
            {
                mApplicationMenu = value;
                if (value != null)
                    value.Owner = this;
                ItemsChanged();
            }
        }

        // The names of the items shown in the quick access toolbar, separated by ';'.
        public string QatItemNames
        {
            get { return mQatItemNames; }
            set { mQatItemNames = value ?? string.Empty; ItemsChanged(); }
        }

        internal RibbonTab SelectedTab
        {
            get
            {
                if (mSelectedTab == null || !Tabs.Contains(mSelectedTab) || !mSelectedTab.Visible)
                {
                    mSelectedTab = null;
                    foreach (RibbonTab tab in Tabs)
                    {
                        if (tab.Visible)
                        {
                            mSelectedTab = tab;
                            break;
                        }
                    }
                }
                return mSelectedTab;
            }
            set
            {
                mSelectedTab = value;
                if (IsHandleCreated)
                    Rebuild();
            }
        }

        public void BeginInit() { }

        public void EndInit()
        {
            ItemsChanged();
        }

        // The groups of every tab, shown or not, take their items' views and hosted controls with the
        // ribbon on this thread; left to the finalizer, Mono disposes a hosted control there and fails.
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                foreach (RibbonTab tab in Tabs)
                    foreach (RibbonGroup group in tab.Groups)
                        group.Dispose();
            base.Dispose(disposing);
        }

        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            base.SetBoundsCore(x, y, width, HeaderHeight + BodyHeight, specified);
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            Rebuild();
        }

        void IRibbonHost.ItemsChanged()
        {
            ItemsChanged();
        }

        void IRibbonHost.ItemChanged()
        {
            if (mLayoutPending || !IsHandleCreated)
                return;
            mLayoutPending = true;
            BeginInvoke(new MethodInvoker(LayoutGroups));
        }

        private void ItemsChanged()
        {
            if (mRebuildPending || !IsHandleCreated)
                return;
            mRebuildPending = true;
            BeginInvoke(new MethodInvoker(Rebuild));
        }

        private void Rebuild()
        {
            mRebuildPending = false;
            if (IsDisposed)
                return;
            SuspendLayout();
            mHeader.SuspendLayout();
            mHeader.Items.Clear();
            foreach (ToolStripItem own in mOwnHeaderItems)
                own.Dispose();
            mOwnHeaderItems.Clear();
            if (mApplicationMenu != null)
                mHeader.Items.Add(mApplicationMenu.GetView(false));
            foreach (string name in mQatItemNames.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                RibbonItem item = FindItem(name);
                if (item != null)
                    AddOwnHeaderItem(new QatButton(item));
            }
            if (mOwnHeaderItems.Count > 0)
                AddOwnHeaderItem(new ToolStripSeparator());
            RibbonTab selected = SelectedTab;
            foreach (RibbonTab tab in Tabs)
            {
                RibbonTab t = tab;
                ToolStripButton button = new ToolStripButton(tab.Text);
                button.Checked = tab == selected;
                button.Available = tab.Visible;
                button.Click += delegate { SelectedTab = t; };
                AddOwnHeaderItem(button);
            }
            mHeader.ResumeLayout();

            mBody.SuspendLayout();
            List<Control> panels = new List<Control>();
            if (selected != null)
            {
                foreach (RibbonGroup group in selected.Groups)
                    panels.Add(GetGroupPanel(group));
            }
            foreach (Control c in new List<Control>(GetControls(mBody)))
                if (!panels.Contains(c))
                    mBody.Controls.Remove(c);
            foreach (Control c in panels)
                if (c.Parent != mBody)
                    mBody.Controls.Add(c);
            if (selected != null)
            {
                foreach (RibbonGroup group in selected.Groups)
                    FillGroup(group);
            }
            mBody.ResumeLayout(false);
            ResumeLayout();
            LayoutGroups();
        }

        private void AddOwnHeaderItem(ToolStripItem item)
        {
            mOwnHeaderItems.Add(item);
            mHeader.Items.Add(item);
        }

        private Panel GetGroupPanel(RibbonGroup group)
        {
            if (group.Panel == null)
            {
                group.Panel = new GroupPanel();
                group.Caption = new Label();
                group.Caption.Dock = DockStyle.Bottom;
                group.Caption.Height = GroupCaptionHeight;
                group.Caption.TextAlign = ContentAlignment.MiddleCenter;
                group.Caption.ForeColor = SystemColors.GrayText;
                group.Panel.Controls.Add(group.Caption);
            }
            return group.Panel;
        }

        // Puts a strip for each item of the group into its panel (the panel is already shown).
        private void FillGroup(RibbonGroup group)
        {
            Panel panel = group.Panel;
            panel.SuspendLayout();
            List<Control> strips = new List<Control>();
            foreach (RibbonItem item in group.Items)
            {
                if (item.Strip == null)
                {
                    item.Strip = new ToolStrip();
                    item.Strip.GripStyle = ToolStripGripStyle.Hidden;
                    item.Strip.Dock = DockStyle.None;
                    item.Strip.CanOverflow = false;
                    item.Strip.AutoSize = true;
                    item.Strip.RenderMode = ToolStripRenderMode.System;
                    item.Strip.MouseUp += OnStripMouseUp;
                }
                strips.Add(item.Strip);
                if (item.Strip.Parent != panel)
                    panel.Controls.Add(item.Strip);
                item.Large = item is RibbonButton && item.LargeImage != null;
                List<ToolStripItem> views = new List<ToolStripItem>();
                item.AddBarViews(views);
                RibbonItem.SetStripItems(item.Strip, views);
            }
            foreach (Control c in new List<Control>(GetControls(panel)))
                if (c is ToolStrip && !strips.Contains(c))
                    panel.Controls.Remove(c);
            panel.ResumeLayout(false);
        }

        private static IEnumerable<Control> GetControls(Control parent)
        {
            foreach (Control c in parent.Controls)
                yield return c;
        }

        // Places the items of each group in columns, top to bottom, and the groups side by side.
        private void LayoutGroups()
        {
            mLayoutPending = false;
            if (IsDisposed)
                return;
            RibbonTab selected = SelectedTab;
            if (selected == null)
                return;
            int x = 2;
            int height = BodyHeight - GroupCaptionHeight - 4;
            foreach (RibbonGroup group in selected.Groups)
            {
                if (group.Panel == null)
                    continue;
                group.Caption.Text = group.Text;
                group.Panel.Enabled = group.Enabled;
                group.Panel.Visible = group.Visible;
                if (!group.Visible)
                    continue;
                int colX = 2, y = 2, colWidth = 0;
                foreach (RibbonItem item in group.Items)
                {
                    ToolStrip strip = item.Strip;
                    if (strip == null)
                        continue;
                    bool large = item is RibbonButton && item.LargeImage != null;
                    if (large != item.Large)
                    {
                        item.Large = large;
                        item.UpdateView();
                    }
                    bool shown = item.Visible;
                    if (shown && (item is RibbonToolBar || item is RibbonToggleGroup))
                    {
                        shown = false;
                        foreach (ToolStripItem v in strip.Items)
                            shown |= v.Available;
                    }
                    strip.Visible = shown;
                    strip.ShowItemToolTips = true;
                    if (!shown)
                        continue;
                    Size size = strip.GetPreferredSize(Size.Empty);
                    if (item.Large)
                        size.Height = height;
                    if (y > 2 && y + size.Height > height + 2)
                    {
                        colX += colWidth + 2;
                        y = 2;
                        colWidth = 0;
                    }
                    strip.Bounds = new Rectangle(colX, y, size.Width, size.Height);
                    y += size.Height;
                    colWidth = Math.Max(colWidth, size.Width);
                }
                int width = Math.Max(colX + colWidth + 4, TextRenderer.MeasureText(group.Text ?? string.Empty, group.Caption.Font).Width + 8);
                group.Panel.Bounds = new Rectangle(x, 0, width, BodyHeight);
                x += width + 2;
            }
        }

        // Looks an item up by name in the tabs and the application menu.
        internal RibbonItem FindItem(string name)
        {
            foreach (RibbonTab tab in Tabs)
                foreach (RibbonGroup group in tab.Groups)
                {
                    RibbonItem found = FindItem(group.Items, name);
                    if (found != null)
                        return found;
                }
            if (mApplicationMenu != null)
            {
                RibbonItem found = FindItem(mApplicationMenu.LeftPaneItems, name) ?? FindItem(mApplicationMenu.BottomPaneItems, name);
                if (found != null)
                    return found;
            }
            return null;
        }

        private static RibbonItem FindItem(RibbonItemCollectionBase items, string name)
        {
            foreach (RibbonItem item in items)
            {
                if (item.Name == name)
                    return item;
                RibbonItemCollectionBase children = null;
                if (item is RibbonToolBar)
                    children = ((RibbonToolBar)item).Items;
                else if (item is RibbonToggleGroup)
                    children = ((RibbonToggleGroup)item).Items;
                else if (item is RibbonSplitButton)
                    children = ((RibbonSplitButton)item).Items;
                if (children != null)
                {
                    RibbonItem found = FindItem(children, name);
                    if (found != null)
                        return found;
                }
            }
            return null;
        }

        // A right click on a named item offers to add it to (or remove it from) the quick access toolbar.
        private void OnStripMouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right)
                return;
            ToolStripItem view = ((ToolStrip)sender).GetItemAt(e.Location);
            RibbonItem item = view == null ? null : view.Tag as RibbonItem;
            if (item == null || string.IsNullOrEmpty(item.Name) || item is RibbonApplicationMenu)
                return;
            mMenuTarget = item;
            bool inQat = Array.IndexOf(mQatItemNames.Split(';'), item.Name) >= 0;
            mQatMenu.Items[0].Text = inQat ? "Remove from Quick Access Toolbar" : "Add to Quick Access Toolbar";
            mQatMenu.Show((Control)sender, e.Location);
        }

        private void ToggleQat(RibbonItem item)
        {
            if (item == null)
                return;
            List<string> names = new List<string>(mQatItemNames.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries));
            if (!names.Remove(item.Name))
                names.Add(item.Name);
            QatItemNames = string.Join(";", names.ToArray());
        }

        // The copy of an item shown in the quick access toolbar.
        private class QatButton : ToolStripButton
        {
            public QatButton(RibbonItem item)
            {
                Tag = item;
                Image = item.SmallImage ?? item.LargeImage;
                Text = item.Text;
                ToolTipText = string.IsNullOrEmpty(item.ToolTip) ? item.Text : item.ToolTip;
                DisplayStyle = Image != null ? ToolStripItemDisplayStyle.Image : ToolStripItemDisplayStyle.Text;
                Enabled = item.Enabled;
                Click += delegate { item.OnClick(EventArgs.Empty); };
            }
        }

        private class GroupPanel : Panel
        {
            protected override void OnPaint(PaintEventArgs e)
            {
                base.OnPaint(e);
                e.Graphics.DrawLine(SystemPens.ControlDark, Width - 1, 4, Width - 1, Height - 4);
            }
        }
    }

    public class RibbonTab : RibbonItem
    {
        public RibbonTab()
        {
            Groups = new RibbonGroupCollection(this);
        }

        public RibbonTab(string text) : this()
        {
            Text = text;
        }

        public RibbonGroupCollection Groups { get; private set; }

        public C1Ribbon Ribbon
        {
            get { return Owner as C1Ribbon; }
        }

        public bool Selected
        {
            get { return Ribbon != null && Ribbon.SelectedTab == this; }
            set
            {
                if (value && Ribbon != null)
                    Ribbon.SelectedTab = this;
            }
        }

        internal override void UpdateView()
        {
            OnItemsChanged();
        }
    }

    public class RibbonGroup : RibbonItem
    {
        internal Panel Panel;
        internal Label Caption;

        public RibbonGroup()
        {
            Items = new RibbonItemCollection(this);
        }

        public RibbonItemCollection Items { get; private set; }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                foreach (RibbonItem item in Items)
                    item.Dispose();
            if (disposing && Panel != null)
                Panel.Dispose();
            base.Dispose(disposing);
        }
    }

    public class RibbonTabCollection : RibbonItemCollectionBase
    {
        internal RibbonTabCollection(object owner) : base(owner) { }

        public new RibbonTab this[string name]
        {
            get { return (RibbonTab)base[name]; }
        }
    }

    public class RibbonGroupCollection : RibbonItemCollectionBase
    {
        internal RibbonGroupCollection(object owner) : base(owner) { }

        public new RibbonGroup this[string name]
        {
            get { return (RibbonGroup)base[name]; }
        }
    }

    public class RibbonApplicationMenu : RibbonItem
    {
        public RibbonApplicationMenu()
        {
            LeftPaneItems = new RibbonItemCollection(this);
            RightPaneItems = new RibbonItemCollection(this);
            BottomPaneItems = new RibbonItemCollection(this);
        }

        public RibbonItemCollection LeftPaneItems { get; private set; }
        public RibbonItemCollection RightPaneItems { get; private set; }
        public RibbonItemCollection BottomPaneItems { get; private set; }
        /// <summary>
        /// Only half of DropDownWidth is used here, and only as a minimum width, unlike C1Ribbon,
        /// where it sets the width of the application menu's drop-down.
        /// </summary>
        public int DropDownWidth { get; set; }

        // The menu is filled when it opens.
        internal override void OnItemsChanged()
        {
        }

        internal override ToolStripItem CreateView(bool inMenu)
        {
            ToolStripDropDownButton view = new ToolStripDropDownButton();
            view.ShowDropDownArrow = false;
            view.DropDownOpening += delegate { Fill(view); };
            Fill(view);
            return view;
        }

        private void Fill(ToolStripDropDownButton view)
        {
            FillMenu(view.DropDownItems, LeftPaneItems);
            // The right pane items are added below the left pane's, after a separator, whereas
            // C1Ribbon shows the right pane beside the left one.
            if (RightPaneItems.Count > 0)
            {
                view.DropDownItems.Add(new ToolStripSeparator());
                foreach (RibbonItem item in RightPaneItems)
                    item.AddMenuViews(view.DropDownItems);
            }
            if (BottomPaneItems.Count > 0)
            {
                view.DropDownItems.Add(new ToolStripSeparator());
                foreach (RibbonItem item in BottomPaneItems)
                    item.AddMenuViews(view.DropDownItems);
            }
            if (DropDownWidth > 0)
                view.DropDown.MinimumSize = new Size(DropDownWidth / 2, 0);
        }
    }

    /// <summary>
    /// RibbonQat and the three toolbars below are empty classes in this stub, unlike C1Ribbon,
    /// where each holds a collection of items.
    /// </summary>
    public class RibbonQat : RibbonItem { }

    public class RibbonTopToolBar : RibbonItem { }

    public class RibbonBottomToolBar : RibbonItem { }

    public class RibbonConfigToolBar : RibbonItem { }
}
