using System.Windows.Forms;

namespace BrivaNo
{
    /// <summary>
    /// Die Option-Klasse
    /// </summary>
    public partial class WSD9FormLocalizer
    {
    }
}
