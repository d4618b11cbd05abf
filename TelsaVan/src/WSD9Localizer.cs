using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace TelsaVan
{
    public class WSD9Localizer
    {
        #region Constants

        const string appBinFolder = @"\bin\";
        const string xmlRootNode = "languages";
        const string xmlLanguageNode = "language";
        const string xmlSectionNode = "section";
        const string xmlStringNode = "string";
        const string xPathLanguageName = "languages/language[@id=\"{0}\"]";
        const string xPathLanguageFirst = "languages/language";
        const string xPathSectionName = "section[@id=\"{0}\"]";

        #endregion

        private const string HkeyFile = "file";
        private const string HkeyLocalizationFileName = "fileName";
        private const string HkeyLanguagePath = "languages/language";
        private const string HkeyId = "id";
        private const string HkeyImageName = "imageName";
        private const string HkeyDisplayName = "displayName";
        private const string HkeyEnglishName = "englishName";
        private const string HkeyNativeName = "nativeName";
        private const string HkeyAddressFormat = "addressFormat";
        private const string HkeyMissingLocalization = "!!! Missing localization entry = {0}/{1} !!!";
        private const string HConstDirNameFormat = "\r\n({0})\r\n";
        private const string HConstNoLocalizationDefs = "\r\ndoes not contain localization file definition(s).";
        private const string HConstNoMacroDefs = "\r\ndoes not contain HTML Macro definition(s).";
        private const string HConstScrewDRIVER9 = "ScrewDRIVER9";

        #region Private Members

        XmlDocument mDoc = null;
        Exception mError = null;
        WSD9Languages mLanguages = null;
        string mFileName = string.Empty;
        string mSection = string.Empty;

        #endregion

        public WSD9Localizer()
        {
        }

        /// <summary>
        /// Loading errors are caught and kept in LastError rather than thrown, so callers must
        /// check LastError; on failure Languages or Macros may be null and most members will then
        /// throw.
        /// </summary>
        public WSD9Localizer(string fullFileName)
        {
            mDoc = new XmlDocument();
            mFileName = fullFileName;
            try
            {
                mDoc.Load(mFileName);
                mError = null;
                InitLanguages(mDoc);
                // Loading the documents does not count as an edit, so the first (active) language
                // starts unchanged; if no language was loaded this line throws and the exception
                // ends up in LastError.
                Languages.ActiveLanguage.Changed = false;
            }
            catch (Exception ex)
            {
                mError = ex;
            }
        }

        #region Public Properties
        public XmlDocument BaseDocument { get { return mDoc; } }
        public Exception LastError { get { return mError; } }
        public string Section { get { return mSection; } set { mSection = value; } }
        public string FileName { get { return mFileName; } }
        public WSD9Languages Languages { get { return mLanguages; } }
        public WSD9Macros Macros { get; set; }
        public XmlDocument CurrentDocument { get { return Languages.ActiveLanguage.Document; } }

        #endregion

        /// <summary>
        /// Reads each "file" element under the main document's root, loads the named language file
        /// from the main file's folder and registers every language element it contains. Returns
        /// the number of languages found, including after an error.
        /// </summary>
        private int InitLanguages(XmlDocument mainDoc)
        {
            mLanguages = new WSD9Languages();

            var directory = Path.GetDirectoryName(FileName);
            try
            {

                // Only element children named "file" (case-insensitive) are used; comments, text
                // and other elements are skipped.
                foreach (XmlNode fileNode in mainDoc.DocumentElement.ChildNodes)
                {
                    if (fileNode.NodeType == XmlNodeType.Element)
                    {
                        if (fileNode.Name.Equals(HkeyFile, StringComparison.CurrentCultureIgnoreCase))
                        {
                            string locName = WSD9Xml.GetAttributeValue(fileNode, HkeyLocalizationFileName);
                            // The fileName attribute is resolved relative to the main file's
                            // folder, so a relative name such as "fr.xml" next to "main.xml" loads
                            // that folder's fr.xml.
                            var locFullName = Path.Combine(directory, locName);
                            XmlDocument xDoc = new XmlDocument();
                            xDoc.Load(locFullName);

                            // One language file may hold several language elements; they all share
                            // the same XmlDocument and file name, so saving one saves all of them.
                            foreach (XmlNode lang in xDoc.SelectNodes(xPathLanguageFirst))
                            {
                                // The id, imageName, displayName, englishName and nativeName
                                // attributes are all required; a missing one throws and stops
                                // loading of the remaining files.
                                mLanguages.AddLanguage(mLanguages, lang.Attributes[HkeyId].Value, lang.Attributes[HkeyImageName].Value,
                                    lang.Attributes[HkeyDisplayName].Value, lang.Attributes[HkeyEnglishName].Value, lang.Attributes[HkeyNativeName].Value,
                                    xDoc, locFullName);
                            }
                        }
                    }
                }
                // Created after the langauges because of a bug where the macros language was set to English when it should be French
                Macros = new WSD9Macros(mDoc);
            }
            catch (Exception ex)
            {
                // The error is shown once here and also kept in LastError; languages loaded before
                // the failure stay in the list.
                mError = ex;
                MessageBox.Show(ex.Message, HConstScrewDRIVER9, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return mLanguages.Count;
            }

            // Missing languages and missing macros are reported together in a single message;
            // loading still counts as successful and LastError is not set.
            if (Languages == null || Languages.Count == 0 || Macros == null || Macros.Count == 0)
            {
                StringBuilder message = new StringBuilder(Path.GetFileName(FileName));
                message.AppendFormat(HConstDirNameFormat, Path.GetDirectoryName(FileName));
                if (Languages == null || Languages.Count == 0)
                {
                    message.AppendFormat(HConstNoLocalizationDefs);
                }
                if (Macros == null || Macros.Count == 0)
                {
                    message.AppendFormat(HConstNoMacroDefs);
                }

                MessageBox.Show(message.ToString(), HConstScrewDRIVER9, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return mLanguages.Count;
        }
        #region Get Text

        /// <summary>
        /// use this method to get localization string to any localization file
        /// </summary>
        /// <param name="languageID">Language ID</param>
        /// <param name="section">localization file section</param>
        /// <param name="key">localization item id</param>
        /// <returns>localization string</returns>
        public string GetText(string languageID, string section, string key)
        {
            var xmlDoc = CurrentDocument;
            // Another language's document is used only when that ID is registered; otherwise the
            // lookup runs on the active document and usually finds no language node.
            if (!languageID.Equals(Languages.ActiveLanguageID, StringComparison.CurrentCultureIgnoreCase))
            {
                var language = Languages.GetLanguage(languageID);
                if (language != null)
                {
                    xmlDoc = language.Document;
                }
            }
            string path = string.Format(xPathLanguageName, languageID);
            // A missing language, section or key leaves this placeholder text, which is not empty,
            // so the default-language fallback below runs only when the entry exists but is empty.
            string rtn = string.Format(HkeyMissingLocalization, section, key);
            XmlNode langNode;
            XmlNode sectionNode;
            XmlNode node;
            if ((langNode = WSD9Xml.GetNode(xmlDoc, path)) != null)
            {
                path = string.Format(xPathSectionName, section);
                if ((sectionNode = WSD9Xml.GetNode(langNode, path)) != null)
                {
                    path = "string[@id=\"" + key + "\"]";
                    if ((node = WSD9Xml.GetNode(sectionNode, path)) != null)
                        rtn = node.InnerText;
                }
            }
            if (rtn == string.Empty)
                // if no language specific string is found take the (english) default =-)))
                rtn = GetDefaultText(section, key);
            // The fallback text is decoded once in GetDefaultText and again here, so macro output
            // containing macro ids would be expanded twice.
            return Macros.Decode(rtn);
        }

        /// <summary>
        /// use this method to get localization string to currently loaded localization file in the loaded language
        /// </summary>
        /// <param name="section">localization file section</param>
        /// <param name="key">localization item id</param>
        /// <returns>localization string</returns>
        public string GetText(string section, string key)
        {
            // get text from document in the selected language
            string path = string.Format(xPathLanguageName, mLanguages.ActiveLanguageID);
            // The placeholder is returned when the language or section is missing; a missing key
            // inside an existing section is instead cleared to empty so the default-language text
            // is tried.
            string rtn = string.Format(HkeyMissingLocalization, section, key);
            XmlNode langNode = null;
            XmlNode sectionNode = null;
            XmlNode node = null;
            if ((langNode = WSD9Xml.GetNode(CurrentDocument, path)) != null)
            {
                path = string.Format(xPathSectionName, section);
                if ((sectionNode = WSD9Xml.GetNode(langNode, path)) != null)
                {
                    // Remembers the section for GetText(key), but only when it exists in the
                    // active language.
                    mSection = section;
                    path = "string[@id=\"" + key + "\"]";
                    if ((node = WSD9Xml.GetNode(sectionNode, path)) != null)
                        rtn = node.InnerText;
                    else
                        rtn = string.Empty;
                }
            }
            if (rtn == string.Empty)
                // if no language specific string is found take the (english) default =-)))
                rtn = GetDefaultText(section, key);
            return Macros.Decode(rtn);
        }

        /// <summary>
        /// use this method to get localization string in the selected language of the last used section
        /// </summary>
        /// <param name="key">localization item id</param>
        /// <returns>localization string</returns>
        public string GetText(string key)
        {
            // Uses the section from the last successful lookup or edit; before any such call it is
            // empty and the lookup finds nothing.
            return GetText(mSection, key);
        }


        #region Default Text methods
        /// <summary>
        /// The default language is the first language element in the active language's document,
        /// not necessarily the first registered language.
        /// </summary>
        private string GetDefaultText(string section, string key)
        {
            string path = xPathLanguageFirst;
            string rtn = string.Format(HkeyMissingLocalization, section, key);
            XmlNode defaultNode = null;
            XmlNode sectionNode = null;
            XmlNode node = null;
            // When the active file holds only one language this is the active language itself, so
            // the fallback returns the same empty text.
            if ((defaultNode = WSD9Xml.GetNode(CurrentDocument, xPathLanguageFirst)) != null)
            {
                path = string.Format(xPathSectionName, section);
                if ((sectionNode = WSD9Xml.GetNode(defaultNode, path)) != null)
                {
                    path = "string[@id=\"" + key + "\"]";
                    if ((node = WSD9Xml.GetNode(sectionNode, path)) != null)
                        rtn = node.InnerText;
                }
            }
            return Macros.Decode(rtn);
        }
        #endregion
        #endregion

        #region Exists methods - used to check is text string exists in current language section

        /// <summary>
        /// use this method to search for localization string in the currently loaded language
        /// </summary>
        /// <param name="section">localization file section</param>
        /// <param name="key">localization item id</param>
        /// <returns>returns locaization string is localization item with the given key is found, null otherwise</returns>
        public string Exists(string section, string key)
        {
            string rtn;
            string path = string.Format(xPathLanguageName, mLanguages.ActiveLanguageID);
            XmlNode langNode;
            XmlNode sectionNode;
            XmlNode node;

            rtn = string.Empty;
            if ((langNode = WSD9Xml.GetNode(CurrentDocument, path)) != null)
            {
                path = string.Format(xPathSectionName, section);
                if ((sectionNode = WSD9Xml.GetNode(langNode, path)) != null)
                {
                    mSection = section;
                    path = "string[@id=\"" + key + "\"]";
                    if ((node = WSD9Xml.GetNode(sectionNode, path)) != null)
                        rtn = node.InnerText;
                    else
                        rtn = string.Empty;
                }
                else
                    rtn = string.Empty;
            }
            // Empty or whitespace text is returned without decoding; an empty result means not
            // found, and whitespace-only text is treated the same way by callers.
            if(string.IsNullOrWhiteSpace(rtn))
                return rtn;
            rtn = Macros.Decode(rtn);
            return rtn;
        }

        /// <summary>
        /// use this method to check if given section exists in a language file
        /// </summary>
        /// <param name="section">localization file section</param>
        /// <returns>true if section is found, false otherwsie</returns>
        public bool Exists(string section)
        {
            bool rtn = false;
            string path = string.Format(xPathLanguageName, mLanguages.ActiveLanguageID);
            XmlNode langNode = null;
            if ((langNode = WSD9Xml.GetNode(CurrentDocument, path)) != null)
            {
                path = string.Format(xPathSectionName, section);
                // Checks the active language only; no fallback to the default language.
                if ((WSD9Xml.GetNode(langNode, path)) != null)
                {
                    rtn = true;
                }
            }
            return rtn;
        }
        #endregion

        #region Create Methods for localization file (gui edit)
        /// <summary>
        /// set value for localization item
        /// </summary>
        /// <param name="section">localization file section</param>
        /// <param name="key">localization string id</param>
        /// <param name="value">value to set for the given string id</param>
        /// <returns>true if succesfull, false otherwise</returns>
        public bool SetText(string section, string key, string value)
        {
            bool rtn = false;
            string path = string.Format(xPathLanguageName, mLanguages.ActiveLanguageID);
            XmlNode langNode = null;
            XmlNode sectionNode = null;
            XmlNode node = null;
            if ((langNode = WSD9Xml.GetNode(CurrentDocument, path)) != null)
            {
                path = string.Format(xPathSectionName, section);
                if ((sectionNode = WSD9Xml.GetNode(langNode, path)) != null)
                {
                    mSection = section;
                    path = "string[@id=\"" + key + "\"]";
                    node = WSD9Xml.GetNode(sectionNode, path);
                    if (node != null)
                    {
                        // Setting the same value again does not mark the language as changed, but
                        // still returns true.
                        if (!node.InnerText.Equals(value))
                        {
                            node.InnerText = value;
                            // The language is only marked changed; it is written to disk when its
                            // Save method is called.
                            Languages.ActiveLanguage.Changed = true;
                        }
                        rtn = true;
                    }
                }
            }
            return rtn;
        }

        /// <summary>
        /// create a new section in a localization file
        /// </summary>
        /// <param name="id">name of the new section</param>
        /// <param name="insertAfterSection">name of the section after which the new section is to be inserted</param>
        /// <returns>XML node representing the new section</returns>
        public XmlNode CreateSection(string id, string insertAfterSection)
        {
            // Returns null when the active language or the anchor section is missing. The new
            // section is empty and its id is not checked for duplicates.
            XmlNode rtn = null;
            string path = string.Format(xPathLanguageName, mLanguages.ActiveLanguageID);
            XmlNode langnode = WSD9Xml.GetNode(CurrentDocument, path);
            if (langnode != null)
            {
                path = string.Format(xPathSectionName, insertAfterSection);
                XmlNode toNode = WSD9Xml.GetNode(langnode, path);
                if (toNode != null)
                {
                    rtn = CurrentDocument.CreateElement( xmlSectionNode );
                    WSD9Xml.ModifyAttributeValue(rtn, HkeyId, id);
                    langnode.InsertAfter(rtn, toNode);
                    Languages.ActiveLanguage.Changed = true;

                }
            }
            return rtn;
        }

        /// <summary>
        /// create a new localization item (text)
        /// </summary>
        /// <param name="sectionNode">localization section containing the item</param>
        /// <param name="id">item id</param>
        /// <param name="value">default localization string</param>
        /// <returns></returns>

        public XmlNode CreateText(XmlNode sectionNode, string id, string value)
        {
            XmlNode rtn = null;
            if (sectionNode == null || string.IsNullOrWhiteSpace(id) )
            {
                return rtn;
            }
            // Duplicate ids are not checked, so a second item with the same id can be added; XPath
            // lookups then find only the first one.
            rtn = WSD9Xml.CreateNode(sectionNode, xmlStringNode, value);
            if (rtn != null)
            {
                WSD9Xml.CreateAttribute(rtn, HkeyId, id);
                // Marks the active language as changed, even if sectionNode belongs to another
                // language's document.
                Languages.ActiveLanguage.Changed = true;
            }
            return rtn;
        }

        /// <summary>
        /// create a new localization item (text)
        /// </summary>
        /// <param name="sectionNode">localization section containing the item</param>
        /// <param name="id">item id</param>
        /// <param name="value">default localization string</param>
        /// <param name="beforeNode">insert the item before this node. it shoul be child of this section</param>
        /// <returns></returns>

        public XmlNode CreateText(XmlNode sectionNode, string id, string value, XmlNode beforeNode)
        {
            XmlNode rtn = null;
            if (sectionNode == null || string.IsNullOrWhiteSpace(id))
            {
                return rtn;
            }
            rtn = WSD9Xml.CreateNode(sectionNode, xmlStringNode, value, beforeNode);
            if (rtn != null)
            {
                WSD9Xml.CreateAttribute(rtn, HkeyId, id);
                Languages.ActiveLanguage.Changed = true;
            }
            return rtn;
        }

        /// <summary>
        /// create id attribute for a localization item node
        /// </summary>
        /// <param name="node">localization item node</param>
        /// <param name="attributeValue">attribute value to set</param>
        /// <returns></returns>
        public XmlAttribute CreateIdAttrbute(XmlNode node, string attributeValue)
        {
            return WSD9Xml.CreateAttribute(node, HkeyId, attributeValue);
        }

        /// <summary>
        /// get localization item node by it's section and id
        /// </summary>
        /// <param name="section">localization item section</param>
        /// <param name="id">localization item id</param>
        /// <returns></returns>
        public XmlNode GetTextNode(string section, string id)
        {
            string path = string.Format(xPathLanguageName, mLanguages.ActiveLanguageID);
            XmlNode langNode = null;
            XmlNode sectionNode = null;
            XmlNode node = null;
            if ((langNode = WSD9Xml.GetNode(CurrentDocument, path)) != null)
            {
                path = string.Format(xPathSectionName, section);
                if ((sectionNode = WSD9Xml.GetNode(langNode, path)) != null)
                {
                    mSection = section;
                    path = "string[@id=\"" + id + "\"]";
                    if ((node = WSD9Xml.GetNode(sectionNode, path)) != null)
                        return node;
                }
            }
            // Null when the language, section or item is missing.
            return node;
        }

        /// <summary>
        /// get localization section node by name
        /// </summary>
        /// <param name="section">localization section id/name</param>
        /// <returns></returns>
        public XmlNode GetSectionNode(string section)
        {
            string path = string.Format(xPathLanguageName, mLanguages.ActiveLanguageID);
            XmlNode langNode = null;
            XmlNode node = null;
            if ((langNode = WSD9Xml.GetNode(CurrentDocument, path)) != null)
            {
                path = string.Format( xPathSectionName, section);
                node = WSD9Xml.GetNode(langNode, path);
            }
            return node;
        }

        #endregion

        #region Factories - Init XmlLocalizer
        /// <summary>
        /// Errors inside the constructor are kept in LastError, not thrown, so this factory seldom
        /// returns null; check LastError.
        /// </summary>
        public static WSD9Localizer FromFileName(string fileName)
        {
            WSD9Localizer rtn = null;
            try
            {
                // the new WSD9's localizer - based on WSD9's XML format
                rtn = new WSD9Localizer(fileName);
            }
            catch (Exception)
            {
                rtn = null;
            }
            return rtn;
        }
        public static WSD9Localizer FromPath(string executablePath,  string startupPath, string relativeFilePath)
        {
            WSD9Localizer rtn = null;
            try
            {
                string path = string.Empty;
                // This tests the running application's path, but the cut is made on
                // executablePath; for a run from a bin folder, "C:\proj\bin\Debug\app.exe" gives
                // the base "C:\proj".
                if (Application.ExecutablePath.Contains(appBinFolder))
                {
                    int appBinDevLength= executablePath.LastIndexOf(WSD9Localizer.appBinFolder);

                    path = Path.Combine(executablePath.Substring(0, appBinDevLength), relativeFilePath);
                }
                else
                {
                    path = Path.Combine(startupPath, relativeFilePath);
                }
                // the new WSD9's localizer - based on WSD9's XML format
                rtn = new WSD9Localizer(path);
            }
            catch (Exception)
            {
                rtn = null;
            }
            return rtn;
        }

        /// <summary>
        /// get a help topic from localization file
        /// </summary>
        /// <param name="section">help section in localizaiton file</param>
        /// <param name="key">help topic id</param>
        /// <returns></returns>
        public string GetHelpTopic(string section, string key)
        {
            string path = string.Format(xPathLanguageName, mLanguages.ActiveLanguageID);
            string helpTopic = string.Empty;
            XmlNode languageNode = null;
            XmlNode sectionNode = null;
            XmlNode node = null;
            // This searches the main document, not the active language document.
            if ((languageNode = WSD9Xml.GetNode(mDoc, path)) != null)
            {
                path = string.Format(xPathSectionName, section);
                if ((sectionNode = WSD9Xml.GetNode(languageNode, path)) != null)
                {
                    mSection = section;
                    path = "string[@id=\"" + key + "\"]";
                    if ((node = WSD9Xml.GetNode(sectionNode, path)) != null)
                        helpTopic = node.InnerText;
                }
            }
            if (helpTopic == string.Empty)
                // if no language specific string is found take the (english) default =-)))
                helpTopic = GetDefaultText(section, key);
            return Macros.Decode(helpTopic);

        }

        #endregion


    }
}
