// Stand-in for the ComponentOne C1TopicBar with its pages and links (a WinForms TreeView with a node per page and a child node per link) and C1CommandLink (a bare component).
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1Command
{
    public class C1TopicBar : Panel, ISupportInitialize
    {
        private readonly TreeView mTree;

        public C1TopicBar()
        {
            mTree = new TreeView();
            mTree.Dock = DockStyle.Fill;
            mTree.HideSelection = false;
            mTree.ShowLines = false;
            mTree.FullRowSelect = true;
            mTree.ShowNodeToolTips = true;
            mTree.NodeMouseClick += OnNodeMouseClick;
            Controls.Add(mTree);
            Pages = new C1TopicPageCollection(this);
        }

        public event C1TopicBarClickEventHandler LinkClick;

        public C1TopicPageCollection Pages { get; private set; }
        /// <summary>
        /// Only stored, so pages expand and collapse without animation here, whatever value is set.
        /// </summary>
        public C1AnimationEnum Animation { get; set; }
        public Padding PagePadding { get; set; }
        public VisualStyle VisualStyle { get; set; }
        public VisualStyle VisualStyleBase { get; set; }

        public ImageList ImageList
        {
            get { return mTree.ImageList; }
            set { mTree.ImageList = value; }
        }

        internal TreeView Tree
        {
            get { return mTree; }
        }

        /// <summary>
        /// Both are empty here, so properties set between BeginInit and EndInit take effect at once
        /// instead of being held until EndInit.
        /// </summary>
        public void BeginInit() { }
        public void EndInit() { }

        private void OnNodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            C1TopicLink link = e.Node.Tag as C1TopicLink;
            if (link != null && LinkClick != null && Enabled)
                LinkClick(this, new C1TopicBarClickEventArgs(link, link.TopicPage));
        }
    }

    public class C1TopicPageCollection : CollectionBase
    {
        private readonly C1TopicBar mBar;

        internal C1TopicPageCollection(C1TopicBar bar)
        {
            mBar = bar;
        }

        public C1TopicPage this[int index]
        {
            get { return (C1TopicPage)List[index]; }
        }

        public int Add(C1TopicPage page)
        {
            return List.Add(page);
        }

        protected override void OnInsertComplete(int index, object value)
        {
            C1TopicPage page = (C1TopicPage)value;
            page.Bar = mBar;
            mBar.Tree.Nodes.Insert(index, page.Node);
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            ((C1TopicPage)value).Node.Remove();
        }

        protected override void OnClear()
        {
            mBar.Tree.Nodes.Clear();
        }

        internal int IndexOfPage(C1TopicPage page)
        {
            return List.IndexOf(page);
        }
    }

    public class C1TopicPage
    {
        internal readonly TreeNode Node;
        internal C1TopicBar Bar;

        public C1TopicPage(string text, string toolTip, int imageIndex)
        {
            Node = new TreeNode(text);
            Node.ToolTipText = toolTip;
            Node.ImageIndex = imageIndex;
            Node.SelectedImageIndex = imageIndex;
            Node.Tag = this;
            Links = new C1TopicLinkCollection(this);
        }

        public C1TopicLinkCollection Links { get; private set; }
        public object Tag { get; set; }
        public ImageList ImageList { get; set; }

        public string Text
        {
            get { return Node.Text; }
            set { Node.Text = value; }
        }

        public int Index
        {
            get { return Bar == null ? -1 : Bar.Pages.IndexOfPage(this); }
        }

        public void Expand()
        {
            Node.Expand();
        }

        public void Collapse()
        {
            Node.Collapse();
        }
    }

    public class C1TopicLinkCollection : CollectionBase
    {
        private readonly C1TopicPage mPage;

        internal C1TopicLinkCollection(C1TopicPage page)
        {
            mPage = page;
        }

        public C1TopicLink this[int index]
        {
            get { return (C1TopicLink)List[index]; }
        }

        public int Add(C1TopicLink link)
        {
            return List.Add(link);
        }

        protected override void OnInsertComplete(int index, object value)
        {
            C1TopicLink link = (C1TopicLink)value;
            link.TopicPage = mPage;
            mPage.Node.Nodes.Insert(index, link.Node);
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            ((C1TopicLink)value).Node.Remove();
        }

        protected override void OnClear()
        {
            mPage.Node.Nodes.Clear();
        }
    }

    public class C1TopicLink
    {
        internal readonly TreeNode Node;

        public C1TopicLink(string text, string toolTip, int imageIndex, object tag)
        {
            Node = new TreeNode(text);
            Node.ToolTipText = toolTip;
            Node.Tag = this;
            ImageIndex = imageIndex;
            Tag = tag;
        }

        public C1TopicPage TopicPage { get; internal set; }
        public object Tag { get; set; }

        public string Text
        {
            get { return Node.Text; }
            set { Node.Text = value; }
        }

        public int ImageIndex
        {
            get { return Node.ImageIndex; }
            set
            {
                Node.ImageIndex = value;
                Node.SelectedImageIndex = value;
            }
        }
    }

    public delegate void C1TopicBarClickEventHandler(object sender, C1TopicBarClickEventArgs e);

    public class C1TopicBarClickEventArgs : EventArgs
    {
        public C1TopicBarClickEventArgs(C1TopicLink link, C1TopicPage page)
        {
            Link = link;
            Page = page;
        }

        public C1TopicLink Link { get; private set; }
        public C1TopicPage Page { get; private set; }
    }

    /// <summary>
    /// Has no members here, unlike ComponentOne's C1CommandLink, which carries the command and text
    /// it places in a menu or toolbar.
    /// </summary>
    public class C1CommandLink : Component { }
}
