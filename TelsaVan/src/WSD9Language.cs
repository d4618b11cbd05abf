/*
 * Holds one language's display strings, its position in a WSD9Languages list, an active flag and
 * the XmlDocument it was read from, and writes that document back to FileName on Save. Changed is
 * a dirty flag: both constructors clear it, Save clears it only after a successful write, and the
 * localizer sets it on the active language whenever it edits that language's document. Save
 * reports failure through its return value and the Error property instead of throwing.
 */
using System;
using System.Xml;

namespace TelsaVan
{
    public class WSD9Language
    {
        #region Private Members

        /// <summary>
        /// AddLanguage sets this to the list's Count just before adding, so the first language gets
        /// 0 and the third gets 2.
        /// </summary>
        int mIndex;
        bool mActive;
        WSD9Languages mParent;
        string mID = "";
        string mImageName = string.Empty;
        string mDisplayName = string.Empty;
        string mEnglishName = string.Empty;
        string mNativeName = string.Empty;
        string mAddressFormat = string.Empty;

        #endregion

        public WSD9Language()
        {
            Changed = false;
        }

        /// <summary>
        /// Copies each argument into its field but leaves FileName unset, so FileName must be
        /// assigned before Save can write anywhere.
        /// </summary>
        public WSD9Language(WSD9Languages parent, int index, string ID, string imageName,
            string displayName, string englishName, string nativeName, string addressFormat,
            XmlDocument doc)
        {
            mParent = parent;
            mIndex = index;
            mID = ID;
            mImageName = imageName;
            mDisplayName = displayName;
            mNativeName = nativeName;
            mEnglishName = englishName;
            mAddressFormat = addressFormat;
            Document = doc;

            Changed = false;
        }

        #region Public Properties

        public WSD9Languages Parent { get { return mParent; } set { mParent = value; } }
        public int Index { 
            get { 
                return mIndex; 
            }
            set { 
                mIndex = value; 
            } 
        }
        public string ID
        {
            get
            {
                return mID; 
            }
            set 
            { 
                mID = value; 
            }
        }
        public string ImageName 
        { 
            get
            {
                return mImageName; 
            }
            set
            {
                mImageName = value; 
            }
        }

        public string DisplayName 
        { 
            get
            {
                return mDisplayName; 
            }
            set
            {
                mDisplayName = value; 
            }
        }

        public string NativeName
        {
            get
            {
                return mNativeName;
            }
            set
            {
                mNativeName = value;
            }
        }

        public string EnglishName
        {
            get
            {
                return mEnglishName;
            }
            set
            {
                mEnglishName = value;
            }
        }

        public bool Active
        {
            get
            {
                return mActive;
            }
            set
            {
                mActive = value;
            }
        }


        /// <summary>
        /// Every language read from the same localization file is given the same XmlDocument
        /// instance, so an edit through one language is visible through the others, and Save on any
        /// of them writes the whole file.
        /// </summary>
        public XmlDocument Document { get; set; }

        public string FileName { get; internal set; }

        public Exception Error { get; private set; }

        public bool Changed { get; set; }
        #endregion

        /// <summary>
        /// Returns false with Error left null when Document is null, and returns false with the
        /// caught exception in Error when writing fails; Changed stays as it was in both cases.
        /// </summary>
        public bool Save()
        {
            bool rtn = false;
            // Cleared first so that Error after a call describes only that call.
            Error = null;
            try
            {
                if (Document != null)
                {
                    // save file
                    Document.Save(FileName);
                    Changed = false;
                    rtn = true;
                }
            }
            catch (Exception ex)
            {
                Error = ex;
                rtn = false;
            }
            return rtn;
        }

    }


}
