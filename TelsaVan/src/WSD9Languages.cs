/*
 * Keeps the loaded languages in insertion order and tracks the active one through each item's
 * Active flag rather than through a separate field. AddLanguage makes only the first language
 * added active. The ActiveLanguage and ActiveLanguageID setters rewrite the flag on every item,
 * and the getters return the first active item they find. ID lookups ignore case under the current
 * culture.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace TelsaVan
{
    public class WSD9Languages : List<WSD9Language>
    {
        #region Constructor
        public WSD9Languages() : base()
        {
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// The parent argument is stored as given rather than forced to this list; the localizer
        /// passes the list itself.
        /// </summary>
        public WSD9Language AddLanguage(WSD9Languages parent, string id, string imageName,
            string displayName, string englishName, string nativeName, XmlDocument doc, string fileName)
        {
            WSD9Language rtn = new WSD9Language();
            rtn.Parent = parent;
            rtn.DisplayName = displayName;
            rtn.EnglishName = englishName;
            rtn.ID = id;
            rtn.ImageName = imageName;
            rtn.NativeName = nativeName;
            rtn.Document = doc;
            rtn.FileName = fileName;
            rtn.Index = this.Count;
            // A freshly loaded list therefore always has a default active language, namely the
            // first one read.
            if (this.Count == 0)
                rtn.Active = true;
            else
                rtn.Active = false;
            Add(rtn);
            return rtn;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// The getter returns null when the list is empty or no item is active. The setter matches
        /// by reference, so a language that is not in this list leaves every item inactive.
        /// </summary>
        public WSD9Language ActiveLanguage
        {
            get
            {
                WSD9Language rtn = null;
                foreach (WSD9Language lang in this)
                {
                    if (lang.Active)
                    {
                        rtn = lang;
                        break;
                    }
                }
                return rtn;
            }
            set
            {
                foreach (WSD9Language lang in this)
                {
                    if (lang == value)
                        lang.Active = true;
                    else
                        lang.Active = false;
                }

            }
        }

        /// <summary>
        /// The getter returns string.Empty when no item is active. The setter ignores case, so
        /// setting an unknown ID leaves no language active.
        /// </summary>
        public string ActiveLanguageID
        {
            get
            {
                string rtn = string.Empty;
                foreach (WSD9Language lang in this)
                {
                    if ( lang.Active)
                    {
                        rtn = lang.ID;
                        break;
                    }
                }
                return rtn;
            }
            set
            {
                foreach (WSD9Language lang in this)
                {
                    if (string.Compare(lang.ID, value, true) == 0)
                        lang.Active = true;
                    else
                        lang.Active = false;
                }

            }
        }
        /// <summary>
        /// Returns the first case-insensitive match, or null when there is none.
        /// </summary>
        public WSD9Language GetLanguage(string languageID)
        {
            WSD9Language rtn = null;
            foreach (WSD9Language lang in this)
            {
                if (lang.ID.Equals(languageID, StringComparison.CurrentCultureIgnoreCase))
                {
                    rtn = lang;
                    break;
                }
            }
            return rtn;
        }

        public WSD9Language Last { get; set; }

        #endregion
        /// <summary>
        /// Overloads List.Contains by ID and ignores case, for example "EN" matches a language
        /// whose ID is "en".
        /// </summary>
        public bool Contains(string languageID)
        {
            return this.Where(language => language.ID.Equals(languageID, StringComparison.CurrentCultureIgnoreCase)).ToList().Count > 0;
        }
        /// <summary>
        /// Returns a new list, so changing the result does not change this collection.
        /// </summary>
        public List<WSD9Language> GetChangedLanguages()
        {
            return this.Where(language => language.Changed).ToList();
        }
    }
}
