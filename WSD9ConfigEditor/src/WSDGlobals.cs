using TelsaVan;

namespace WSD9ConfigEditor
{
    /// <summary>
    /// The config editor's shared state. WinSD9's explorer hands its settings to the Editor
    /// constructor; the editor loads its own localizer (WSD9ConfigEditor.locx) and its own
    /// transmitter collection, and sets its own title.
    /// </summary>
    public static class WSDGlobals
    {
        /// <summary>
        /// The WinSD9 settings handed in by the Editor constructor.
        /// </summary>
        public static WSD9Settings gSettings;

        /// <summary>
        /// The editor's localizer (WSD9ConfigEditor.locx in the configuration folder).
        /// </summary>
        public static WSD9Localizer gLocalizer;

        /// <summary>
        /// The transmitters loaded for editing; the edited one is the first.
        /// </summary>
        public static WSD9Transmitters gEditTxms;

        /// <summary>
        /// The editor's caption (ConfigEditor/AppTitle).
        /// </summary>
        public static string WinSD9_APPTITLE;
    }
}
