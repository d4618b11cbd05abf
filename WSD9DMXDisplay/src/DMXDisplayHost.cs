using TelsaVan;
using C1.Win.C1Ribbon;
using System.Windows.Forms;
using C1.Win.C1SuperTooltip;
namespace WSD9DMXDisplay
{
    /// <summary>
    /// The host class used to when ushing the DMXDisplayBase to a Ribbon
    /// </summary>
    public class DMXDisplayHost : RibbonControlHost
    {
        /// <summary>
        /// Creates a new instance of the DMXDisplayHost
        /// </summary>
        public DMXDisplayHost()
            : base(new DMXDisplayBase())
        { }

        /// <summary>
        /// Gets the hosted DMXDisplayBase control
        /// </summary>
        public DMXDisplayBase DMXDisplay
        {
            // The cast holds because the constructor always passes a DMXDisplayBase to the base
            // host.
            get { return (DMXDisplayBase)base.Control; }
        }
    }
}
