// Stand-in for the ComponentOne C1RibbonForm: a WinForms Form that carries the ribbon visual style.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1Ribbon
{
    public class C1RibbonForm : Form
    {
        private VisualStyle mVisualStyle;

        public event EventHandler VisualStyleChanged;

        public VisualStyle VisualStyle
        {
            get { return mVisualStyle; }
            set
            {
                bool changed = mVisualStyle != value;
                mVisualStyle = value;
                // Only direct child ribbons and status bars get the style here; the form's own
                // frame keeps its look.
                foreach (Control c in Controls)
                {
                    if (c is C1Ribbon)
                        ((C1Ribbon)c).VisualStyle = value;
                    else if (c is C1StatusBar)
                        ((C1StatusBar)c).VisualStyle = value;
                }
                if (changed && VisualStyleChanged != null)
                    VisualStyleChanged(this, EventArgs.Empty);
            }
        }

        public VisualStyle VisualStyleHolder
        {
            get { return VisualStyle; }
            set { VisualStyle = value; }
        }

        public Color BackgroundColor
        {
            get { return BackColor; }
            set { BackColor = value; }
        }
    }
}
