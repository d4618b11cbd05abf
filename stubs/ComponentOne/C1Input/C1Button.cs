// Stand-in for the ComponentOne C1Button control: a WinForms Button.
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.C1Input
{
    public class C1Button : Button, ISupportInitialize
    {
        public VisualStyle VisualStyle { get; set; }
        public VisualStyle VisualStyleBaseStyle { get; set; }

        public void BeginInit() { }
        public void EndInit() { }
    }
}
