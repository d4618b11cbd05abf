// Stand-in for the ComponentOne C1DockingTab and C1DockingTabPage (a WinForms TabControl whose pages show a caption and whose layout is saved to and restored from an XML file) and C1CommandDock (a Panel).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace C1.Win.C1Command
{
    public class C1DockingTab : TabControl, ISupportInitialize
    {
        public C1DockingTab()
        {
            TabPages = new C1DockingTabPageCollection(base.TabPages);
        }

        public new C1DockingTabPageCollection TabPages { get; private set; }
        /// <summary>
        /// AutoHiding, like the other settings in this list, is only stored and is read back solely
        /// by SaveLayout and RestoreLayout, so setting it hides nothing here. In ComponentOne the
        /// same flag collapses the docking tab to a strip at its edge.
        /// </summary>
        public bool AutoHiding { get; set; }
        public BorderStyle BorderStyle { get; set; }
        public bool CanAutoHide { get; set; }
        public bool CanCloseTabs { get; set; }
        public bool CanMoveTabs { get; set; }
        public bool SelectedTabBold { get; set; }
        public bool ShowCaption { get; set; }
        public int SplitterWidth { get; set; }
        public TabSizeModeEnum TabSizeMode { get; set; }
        public TabStyleEnum TabStyle { get; set; }
        public int TabsSpacing { get; set; }
        public VisualStyle VisualStyle { get; set; }
        public VisualStyle VisualStyleBase { get; set; }

        /// <summary>
        /// Both are empty here, so properties set between BeginInit and EndInit take effect at once
        /// instead of being held until EndInit.
        /// </summary>
        public void BeginInit() { }
        public void EndInit() { }

        // Writes the selected page, the page order, the size and the auto-hide state of every docking tab of the form.
        public static void SaveLayout(Form form, string fileName)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("DockingTabLayout");
            doc.AppendChild(root);
            foreach (C1DockingTab tab in FindTabs(form))
            {
                XmlElement e = doc.CreateElement("DockingTab");
                e.SetAttribute("Name", tab.Name);
                e.SetAttribute("SelectedIndex", tab.SelectedIndex.ToString());
                e.SetAttribute("AutoHiding", tab.AutoHiding.ToString());
                e.SetAttribute("Width", tab.Width.ToString());
                e.SetAttribute("Height", tab.Height.ToString());
                foreach (TabPage page in ((TabControl)tab).TabPages)
                {
                    XmlElement p = doc.CreateElement("Page");
                    p.SetAttribute("Name", page.Name);
                    e.AppendChild(p);
                }
                root.AppendChild(e);
            }
            doc.Save(fileName);
        }

        public static void RestoreLayout(Form form, string fileName)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(fileName);
            Dictionary<string, C1DockingTab> tabs = new Dictionary<string, C1DockingTab>();
            foreach (C1DockingTab tab in FindTabs(form))
                tabs[tab.Name] = tab;
            foreach (XmlElement e in doc.DocumentElement.SelectNodes("DockingTab"))
            {
                C1DockingTab tab;
                if (!tabs.TryGetValue(e.GetAttribute("Name"), out tab))
                    continue;
                int index = 0;
                foreach (XmlElement p in e.SelectNodes("Page"))
                {
                    TabControl.TabPageCollection pages = ((TabControl)tab).TabPages;
                    TabPage page = pages[p.GetAttribute("Name")];
                    if (page == null)
                        continue;
                    if (pages.IndexOf(page) != index)
                    {
                        pages.Remove(page);
                        pages.Insert(index, page);
                    }
                    index++;
                }
                tab.AutoHiding = bool.Parse(e.GetAttribute("AutoHiding"));
                if (tab.Dock != DockStyle.Fill)
                    tab.Size = new Size(int.Parse(e.GetAttribute("Width")), int.Parse(e.GetAttribute("Height")));
                int selected = int.Parse(e.GetAttribute("SelectedIndex"));
                if (selected >= 0 && selected < tab.TabCount)
                    tab.SelectedIndex = selected;
            }
        }

        private static IEnumerable<C1DockingTab> FindTabs(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                if (c is C1DockingTab)
                    yield return (C1DockingTab)c;
                foreach (C1DockingTab inner in FindTabs(c))
                    yield return inner;
            }
        }
    }

    public class C1DockingTabPageCollection
    {
        private readonly TabControl.TabPageCollection mPages;

        internal C1DockingTabPageCollection(TabControl.TabPageCollection pages)
        {
            mPages = pages;
        }

        public int Count
        {
            get { return mPages.Count; }
        }

        public C1DockingTabPage this[string name]
        {
            get { return mPages[name] as C1DockingTabPage; }
        }

        public void Add(C1DockingTabPage page)
        {
            mPages.Add(page);
        }
    }

    public class C1DockingTabPage : TabPage
    {
        private const int CaptionHeight = 20;
        private string mCaptionText = string.Empty;
        private bool mCaptionVisible;

        public string CaptionText
        {
            get { return mCaptionText; }
            set { mCaptionText = value ?? string.Empty; Invalidate(); }
        }

        public bool CaptionVisible
        {
            get { return mCaptionVisible; }
            set
            {
                mCaptionVisible = value;
                PerformLayout();
                Invalidate();
            }
        }

        public override Rectangle DisplayRectangle
        {
            get
            {
                Rectangle r = base.DisplayRectangle;
                if (mCaptionVisible)
                {
                    r.Y += CaptionHeight;
                    r.Height = Math.Max(0, r.Height - CaptionHeight);
                }
                return r;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!mCaptionVisible)
                return;
            Rectangle r = new Rectangle(0, 0, Width, CaptionHeight);
            e.Graphics.FillRectangle(SystemBrushes.ControlDark, r);
            TextRenderer.DrawText(e.Graphics, mCaptionText, Font, r, SystemColors.ControlLightLight, TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
        }
    }

    public class C1CommandDock : Panel, ISupportInitialize
    {
        public DockingStyle DockingStyle { get; set; }
        public int Id { get; set; }

        public void BeginInit() { }
        public void EndInit() { }
    }
}
