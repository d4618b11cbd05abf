// Stands in for ComponentOne's InputComponent: the base of the C1InputPanel items, each backed by a real WinForms control.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1InputPanel
{
    [ToolboxItem(false), DesignTimeVisible(false)]
    public abstract class InputComponent : Component
    {
        internal readonly Control Control;
        C1InputPanel owner;
        BreakType? brk;
        Visibility visibility;
        int width, height;
        string toolTip, error;
        InputContentAlignment hAlign, vAlign = InputContentAlignment.Center;
        bool entered;

        protected InputComponent(Control control)
        {
            Control = control;
            control.Click += (s, e) => Click?.Invoke(this, e);
            control.MouseDown += (s, e) => MouseDown?.Invoke(this, e);
            control.MouseUp += (s, e) => MouseUp?.Invoke(this, e);
            control.MouseLeave += (s, e) => MouseLeave?.Invoke(this, e);
            control.KeyDown += (s, e) => KeyDown?.Invoke(this, e);
            control.KeyPress += (s, e) => KeyPress?.Invoke(this, e);
            control.LostFocus += (s, e) => LostFocus?.Invoke(this, e);
            control.TextChanged += (s, e) => TextChanged?.Invoke(this, e);
            // An item is validated when it loses the focus it had, as on Windows; not by a whole-form ValidateChildren
            // (Mono's Form close validates every selectable child, also those never entered and disabled ones).
            control.Enter += (s, e) => entered = true;
            control.Validating += (s, e) => { if (entered) Validating?.Invoke(this, e); };
            control.Validated += (s, e) => { if (entered) Validated?.Invoke(this, e); entered = false; };
        }

        public event EventHandler Click, LostFocus, TextChanged, Validated, MouseLeave;
        public event MouseEventHandler MouseDown, MouseUp;
        public event KeyEventHandler KeyDown;
        public event KeyPressEventHandler KeyPress;
        public event CancelEventHandler Validating;

        public string Name { get { return Control.Name; } set { Control.Name = value; } }
        public object Tag { get; set; }
        public virtual string Text { get { return Control.Text; } set { Control.Text = value; Relayout(); } }
        public bool Enabled { get { return Control.Enabled; } set { Control.Enabled = value; } }
        public bool TabStop { get { return Control.TabStop; } set { Control.TabStop = value; } }
        public int TabIndex { get { return Control.TabIndex; } set { Control.TabIndex = value; } }
        public Font Font { get { return Control.Font; } set { Control.Font = value; Relayout(); } }
        public Color ForeColor { get { return Control.ForeColor; } set { Control.ForeColor = value; } }
        public Color BackColor { get { return Control.BackColor; } set { Control.BackColor = value; } }
        public Padding Padding { get { return Control.Padding; } set { Control.Padding = value; } }

        public BreakType Break { get { return brk ?? DefaultBreak; } set { brk = value; Relayout(); } }
        protected virtual BreakType DefaultBreak => BreakType.Row;
        public Visibility Visibility { get { return visibility; } set { visibility = value; Relayout(); } }
        public int Width { get { return width; } set { width = value; Relayout(); } }
        public int Height { get { return height; } set { height = value; Relayout(); } }
        public InputContentAlignment HorizontalAlign { get { return hAlign; } set { hAlign = value; OnAlignChanged(); } }
        public InputContentAlignment VerticalAlign { get { return vAlign; } set { vAlign = value; OnAlignChanged(); } }
        protected virtual void OnAlignChanged() { }

        public string ToolTipText
        {
            get { return toolTip; }
            set { toolTip = value; owner?.Tips.SetToolTip(Control, value); }
        }

        public string ErrorText
        {
            get { return error; }
            set { error = value; owner?.Errors.SetError(Control, value); }
        }

        public bool Focus() => Control.Focus();

        internal void Attach(C1InputPanel panel)
        {
            owner = panel;
            if (panel != null && !string.IsNullOrEmpty(toolTip)) panel.Tips.SetToolTip(Control, toolTip);
            if (panel != null && !string.IsNullOrEmpty(error)) panel.Errors.SetError(Control, error);
        }

        protected void Relayout() { owner?.PerformLayout(); }

        // Size in the panel: the set Width/Height, else what the content needs.
        internal Size LayoutSize()
        {
            Size pref = PreferredSize();
            return new Size(width > 0 ? width : pref.Width, height > 0 ? height : pref.Height);
        }

        protected virtual Size PreferredSize() => new Size(120, 23);

        protected Size TextSize(int extraWidth, int minWidth)
        {
            Size s = TextRenderer.MeasureText(Control.Text ?? "", Control.Font);
            return new Size(Math.Max(minWidth, s.Width + extraWidth), Math.Max(21, s.Height + 4));
        }

        internal static ContentAlignment Align(InputContentAlignment h, InputContentAlignment v)
        {
            int col = h == InputContentAlignment.Center ? 1 : h == InputContentAlignment.Far ? 2 : 0;
            int row = v == InputContentAlignment.Near ? 0 : v == InputContentAlignment.Far ? 2 : 1;
            return (ContentAlignment)(1 << (row * 4 + col));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Control.Dispose();
            base.Dispose(disposing);
        }
    }
}
