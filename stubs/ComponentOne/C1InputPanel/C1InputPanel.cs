// Stands in for ComponentOne's C1InputPanel: a scrollable panel that lays its Input* items out in rows and columns.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1InputPanel
{
    public enum BreakType { None, Row, Column, Group, LineBreak = Row, After = Row, NewLine = 10, LineStretch = 11 }
    public enum Visibility { Visible, Hidden, Collapsed }
    public enum InputContentAlignment { Near, Center, Far, Spread, Maximum = Far, Right = Far, MiddleLeft = Near, MiddleCenter = Center }
    public enum InputComboBoxStyle { DropDown, DropDownList }
    public enum InputImageScaling { None, Clip, OriginalSize, Scale }
    public enum InputImageAlignment { TopLeft, MiddleLeft, MiddleCenter }
    public enum VisualStyle { Custom, Default, Office2007Black, Office2007Blue, Office2007Silver, Office2010Black, Office2010Blue, Office2010Silver }

    public class SpinButtonClickEventArgs : EventArgs
    {
        public SpinButtonClickEventArgs(int delta) { Delta = delta; }
        public int Delta { get; }
        public bool Handled { get; set; }
    }
    public delegate void SpinButtonClickEventHandler(object sender, SpinButtonClickEventArgs e);

    public class C1InputPanel : ScrollableControl, ISupportInitialize
    {
        const int Gap = 4, RowGap = 3;
        bool initializing;
        ToolTip tips;
        ErrorProvider errors;

        public C1InputPanel()
        {
            Items = new ItemCollection(this);
            AutoScroll = true;
            DoubleBuffered = true;
        }

        public ItemCollection Items { get; }
        public C1.Framework.AutoSizeElement AutoSizeElement { get; set; }
        /// <summary>
        /// The style is only stored: the panel and its items keep the plain WinForms look, while
        /// C1InputPanel draws itself in the chosen visual style.
        /// </summary>
        public VisualStyle VisualStyle { get; set; }
        public object CapturedElement { get; set; }

        internal ToolTip Tips => tips ?? (tips = new ToolTip());
        internal ErrorProvider Errors => errors ?? (errors = new ErrorProvider { BlinkStyle = ErrorBlinkStyle.NeverBlink });

        public void BeginInit() { initializing = true; }
        public void EndInit() { initializing = false; PerformLayout(); }

        // Arranged before the base computes the scroll bars from the items; the width leaves room for a vertical bar when one is needed.
        protected override void OnLayout(LayoutEventArgs e)
        {
            if (!initializing && ArrangeItems(Width - 2 * Gap) > Height)
                ArrangeItems(Width - 2 * Gap - SystemInformation.VerticalScrollBarWidth);
            base.OnLayout(e);
        }

        // Items flow left to right; Break decides what follows an item: the same row, a new row,
        // a new column beside the rows placed since the last group header, or a new group below all.
        int ArrangeItems(int width)
        {
            Point origin = AutoScrollPosition;
            int x = Gap, y = Gap, rowHeight = 0, colLeft = Gap, colTop = Gap, colRight = Gap, bottom = Gap;
            bool collapsedGroup = false;
            foreach (InputComponent item in Items)
            {
                var header = item as InputGroupHeader;
                if (header != null) collapsedGroup = false;
                bool shown = item.Visibility != Visibility.Collapsed && !collapsedGroup;
                item.Control.Visible = shown && item.Visibility == Visibility.Visible;
                if (header != null) collapsedGroup = header.Collapsed;
                if (!shown) continue;

                Size size = item.LayoutSize();
                if (header != null || item.Break == BreakType.NewLine || (x > colLeft && x + size.Width > Gap + width))
                {
                    if (x > colLeft) { y += rowHeight + RowGap; x = colLeft; rowHeight = 0; }
                }
                if (header != null) { y = bottom; x = colLeft = colRight = Gap; size.Width = width; }
                if (item.Break == BreakType.LineStretch || (item is InputSeparator && item.Width <= 0))
                    size.Width = Math.Max(size.Width, Gap + width - x);
                item.Control.Bounds = new Rectangle(origin.X + x, origin.Y + y, size.Width, size.Height);
                x += size.Width + Gap;
                rowHeight = Math.Max(rowHeight, size.Height);
                colRight = Math.Max(colRight, x);
                bottom = Math.Max(bottom, y + rowHeight + RowGap);
                if (header != null) { colTop = y = bottom; x = colRight = colLeft; rowHeight = 0; continue; }
                switch (item.Break)
                {
                    case BreakType.Row:
                    case BreakType.LineStretch:
                        y += rowHeight + RowGap; x = colLeft; rowHeight = 0; break;
                    case BreakType.Column:
                        colLeft = x = colRight; y = colTop; rowHeight = 0; break;
                    case BreakType.Group:
                        colLeft = x = colRight = Gap; colTop = y = bottom; rowHeight = 0; break;
                }
            }
            AutoScrollMinSize = new Size(0, bottom - RowGap);
            return bottom - RowGap;
        }

        public class ItemCollection : Collection<InputComponent>
        {
            readonly C1InputPanel owner;
            internal ItemCollection(C1InputPanel owner) { this.owner = owner; }

            public void AddRange(InputComponent[] items) { foreach (var item in items) Add(item); }

            protected override void InsertItem(int index, InputComponent item)
            {
                base.InsertItem(index, item);
                owner.Controls.Add(item.Control);
                item.Attach(owner);
                owner.PerformLayout();
            }

            protected override void RemoveItem(int index)
            {
                var item = this[index];
                base.RemoveItem(index);
                owner.Controls.Remove(item.Control);
                item.Attach(null);
                owner.PerformLayout();
            }

            protected override void ClearItems()
            {
                while (Count > 0) RemoveItem(Count - 1);
            }
        }
    }
}
