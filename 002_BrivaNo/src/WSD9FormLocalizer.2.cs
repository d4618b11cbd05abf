using System.Windows.Forms;

namespace BrivaNo
{
    /// <summary>
    /// Die Option-Klasse
    /// </summary>
    public partial class WSD9FormLocalizer : TelsaVan.WSD9Option
    {
        #region Constants

        /// <summary>
        /// Section name used for this form's texts in the translation data.
        /// </summary>
        private const string HSecForm = "BrivaNo";
        #endregion
    }
}
