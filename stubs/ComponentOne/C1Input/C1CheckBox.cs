// Stand-in for the ComponentOne C1CheckBox control: a WinForms CheckBox whose Value mirrors Checked.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1Input
{
    public class C1CheckBox : CheckBox, ISupportInitialize
    {
        public Color BorderColor { get; set; }
        public BorderStyle BorderStyle { get; set; }

        public object Value
        {
            get { return Checked; }
            set { Checked = value is bool && (bool)value; }
        }

        public void BeginInit() { }
        public void EndInit() { }
    }
}
