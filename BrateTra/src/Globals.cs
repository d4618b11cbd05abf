using System;
using System.IO;

using TelsaVan;

namespace BrateTra
{
    /// <summary>
    /// Global constants and shared objects of the graph module
    /// </summary>
    public static class Globals
    {
        #region Constants

        /// <summary>
        /// HELP SECTION: Application
        /// </summary>
        public const string HSecApplication = "Application";
        /// <summary>
        /// HELP KEY: message box button names
        /// </summary>
        public const string HKeyButMsgBoxButtonNames = "butMsgBoxButtonNames";

        /// <summary>
        /// Default graph file extension
        /// </summary>
        public const string GraphDefaultExtension = "dlgx";
        /// <summary>
        /// Legacy graph file extension
        /// </summary>
        public const string GraphWinSD567Extension = "dlg";
        /// <summary>
        /// All files extension
        /// </summary>
        public const string GraphAllExtension = "*";
        /// <summary>
        /// Excel export extension
        /// </summary>
        public const string GraphExcelExtension = "xls";
        /// <summary>
        /// Graph backup file extension
        /// </summary>
        public const string GraphBackupExtension = "dbck";

        #endregion Constants

        #region Methods

        /// <summary>
        /// Replaces the extension of a full file name
        /// </summary>
        public static string ChangeFileExtension(string fullFileName, string newExtension)
        {
            // Returns an empty string, not null, when either argument is null or empty, so callers
            // can test the result with string.IsNullOrEmpty.
            string result = string.Empty;
            if (string.IsNullOrEmpty(fullFileName) || string.IsNullOrEmpty(newExtension)) return result;

            string fileName = Path.GetFileName(fullFileName);
            string extension = Path.GetExtension(fullFileName);
            if (!string.IsNullOrEmpty(extension))
                fileName = fileName.Replace(extension, string.Empty);
            // The new extension is given without its leading dot; the dot is added here, so
            // passing ".dlgx" would produce "name..dlgx".
            fileName = string.Format("{0}.{1}", fileName, newExtension);
            // Path.GetDirectoryName returns an empty string for a bare file name, so the result
            // then has no folder part.
            result = Path.Combine(Path.GetDirectoryName(fullFileName), fileName);
            return result;
        }

        #endregion Methods

        #region Properties

        /// <summary>
        /// Application settings
        /// </summary>
        public static WSD9Settings Settings { get; set; }

        /// <summary>
        /// Localizer
        /// </summary>
        public static WSD9Localizer Localizer { get; set; }

        /// <summary>
        /// Available transmitters
        /// </summary>
        public static WSD9Transmitters Transmitters { get; set; }

        /// <summary>
        /// Graph layout file name
        /// </summary>
        public static string GraphLayoutFileName { get; set; }

        /// <summary>
        /// Visual style of the forms
        /// </summary>
        public static C1.Win.C1Ribbon.VisualStyle VisualStyle { get; set; }

        /// <summary>
        /// Graph report definition file name
        /// </summary>
        public static string GraphReportDefFileName { get; set; }

        #endregion Properties
    }
}
