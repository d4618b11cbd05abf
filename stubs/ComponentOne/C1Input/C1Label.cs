// Stand-in for the ComponentOne C1Label control: a WinForms Label.
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.C1Input
{
    public class C1Label : Label, ISupportInitialize
    {
        public bool TextDetached { get; set; }
        public VisualStyle VisualStyle { get; set; }
        public VisualStyle VisualStyleBaseStyle { get; set; }

        public void BeginInit() { }
        public void EndInit() { }
    }
}
