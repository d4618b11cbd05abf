// Stand-in for the ComponentOne C1StatusBar control: a WinForms StatusStrip showing its left pane items on the left and its right pane items on the right.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1Ribbon
{
    public class C1StatusBar : StatusStrip, ISupportInitialize, IRibbonHost
    {
        private readonly ToolStripStatusLabel mSpring;
        private bool mRebuildPending;

        public C1StatusBar()
        {
            LeftPaneItems = new RibbonItemCollection(this);
            RightPaneItems = new RibbonItemCollection(this);
            SizeGripRenderer = new SizeGripSettings();
            mSpring = new ToolStripStatusLabel();
            mSpring.Spring = true;
            ShowItemToolTips = true;
            Dock = DockStyle.Bottom;
        }

        public RibbonItemCollection LeftPaneItems { get; private set; }
        public RibbonItemCollection RightPaneItems { get; private set; }
        /// <summary>
        /// RightPaneWidth is stored but never read here, so the right pane takes its items' width,
        /// unlike C1StatusBar, which sizes the pane by it.
        /// </summary>
        public int RightPaneWidth { get; set; }
        public C1.Framework.AutoSizeElement AutoSizeElement { get; set; }
        public object CapturedElement { get; set; }
        public bool HandleElementFocus { get; set; }
        public VisualStyle VisualStyle { get; set; }
        public SizeGripSettings SizeGripRenderer { get; private set; }

        public void BeginInit() { }

        public void EndInit() { }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            Rebuild();
        }

        void IRibbonHost.ItemsChanged()
        {
            if (mRebuildPending || !IsHandleCreated)
                return;
            mRebuildPending = true;
            BeginInvoke(new MethodInvoker(Rebuild));
        }

        void IRibbonHost.ItemChanged()
        {
        }

        private void Rebuild()
        {
            mRebuildPending = false;
            if (IsDisposed)
                return;
            List<ToolStripItem> views = new List<ToolStripItem>();
            foreach (RibbonItem item in LeftPaneItems)
                item.AddBarViews(views);
            views.Add(mSpring);
            foreach (RibbonItem item in RightPaneItems)
                item.AddBarViews(views);
            RibbonItem.SetStripItems(this, views);
        }

        /// <summary>
        /// These settings are kept but never used for drawing in this stub, unlike C1StatusBar,
        /// which draws its size grip by them.
        /// </summary>
        public class SizeGripSettings
        {
            public SizeGripAlignment Alignment { get; set; }
            public Color BackColor1 { get; set; }
            public Color BackColor2 { get; set; }
            public int Thickness { get; set; }
            public bool Visible { get; set; }
            public int Width { get; set; }
        }
    }
}
