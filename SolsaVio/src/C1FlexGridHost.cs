/*
 * Hosts a new C1FlexGrid inside an InputControlHost and exposes it, cast back to its type, through
 * Editor.
 */
using C1.Win.C1FlexGrid;
using System.Windows.Forms;
using C1.Win.C1InputPanel;

namespace SolsaVio
{
    public class C1FlexGridHost : InputControlHost
    {
        public C1FlexGridHost()
            : base(new C1FlexGrid())
        {
        }

        public C1FlexGrid Editor
        {
            get { return (C1FlexGrid)Control; }
        }
    }
}
