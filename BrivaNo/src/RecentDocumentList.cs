/*
 * Keeps a most-recent-first list of RecentDocumentItem entries in a ribbon pane's item collection,
 * below a title row and a separator that the constructor adds after clearing the pane. Positions
 * are list-relative: ListTopIndex is the pane index of the first document, and Count, the indexer,
 * RemoveAt and Insert all offset by it. The list is loaded from and saved to an XML settings
 * document under one of two sections chosen by CalibratorType, so that property must be set before
 * GetRecentDocuments or SaveRecentDocuments runs.
 */
using System;
using C1.Win.C1Ribbon;
using System.Xml;
using TelsaVan;

namespace BrivaNo
{
    public class RecentDocumentList
    {
        #region Public delegates

        public delegate void LoadDocumentDelegate(string filename);

        #endregion

        #region Public enums

        public enum CalibratorTypes
        {
            Manual,
            Automatic
        }

        #endregion

        #region Public variables

        /// <summary>
        /// Every pane entry at or after ListTopIndex must be a RecentDocumentItem, because the
        /// indexer casts without checking.
        /// </summary>
        public readonly RibbonItemCollection RightPaneItems;
        public readonly LoadDocumentDelegate LoadDocument;
        /// <summary>
        /// Always 2 after construction: the pane is cleared, then the title row and the separator
        /// are added.
        /// </summary>
        public readonly int ListTopIndex;

        #endregion

        #region Private constants

        /// <summary>
        /// The two settings sections selected by CalibratorType: the first for Manual, the second
        /// for Automatic.
        /// </summary>
        private const string HSEC_RECENTDOCUMENTS = "RecentMeterCalibratorDocuments";
        private const string HSEC_RECENTDOCUMENTS_AUTO = "RecentMeterAutoCalibratorDocuments";
        private const string HKEY_RECDOCS_ATTR = "Doc";
        private const string HKEY_RECDOCS_PATH = "Path";
        private const string HKEY_RECDOCS_TITLE = "Title";
        private const string HKEY_RECDOCS_PINNED = "Pinned";

        private string HSecRecentDocuments = "RecentDocuments";
        private string HKeyRecentDocumentListTitle = "RecentDocumentListTitle";

        #endregion

        public RecentDocumentList(RibbonItemCollection rightPaneItems, LoadDocumentDelegate loadDocument, XmlDocument settingsDocument, WSD9Localizer localizer)
        {
            this.Localizer = localizer;
            this.MaxDocuments = 16;
            this.RightPaneItems = rightPaneItems;
            this.LoadDocument = loadDocument;
            this.SettingsDocument = settingsDocument;

            // Clearing first puts the title at index 0 and the separator at index 1, which
            // RecentFilesTitle and ListTopIndex rely on.
            rightPaneItems.Clear();

            RibbonListItem title = new RibbonListItem(new RibbonLabel(this.GetText(HKeyRecentDocumentListTitle)));
            title.AllowSelection = false;
            rightPaneItems.Add(title);
            rightPaneItems.Add(new RibbonListItem(new RibbonSeparator()));
            ListTopIndex = rightPaneItems.Count;
            this.CalibratorType = RecentDocumentList.CalibratorTypes.Manual; 
        }

        private string GetText(string key)
        {
            return Localizer.GetText(HSecRecentDocuments, key);
        }

        /// <summary>
        /// Moves or adds a document to the top of the list. The path is expanded to a full path, so
        /// relative and absolute forms of one file match a single entry; an empty title falls back
        /// to the note, and an empty filename is ignored.
        /// </summary>
        public void Update(string filename, string title, string note)
        {
            if (filename.Length == 0)
            {
                return;
            }
            System.IO.FileInfo fileInfo = new System.IO.FileInfo(filename);
            string fullName = fileInfo.FullName;
            string text = title;
            if (string.IsNullOrEmpty(text))
            {
                text = note;
            }
            // An entry that is already listed is removed before being reinserted at 0, so each
            // file appears only once.
            int num = this.IndexOf(fullName);
            if (num >= 0)
            {
                bool pinned = this[num].Pinned;
                this.RemoveAt(num);
                this.Insert(0, new RecentDocumentItem(fullName, text, false, this.LoadDocument, this));
                return;
            }
            this.Insert(0, new RecentDocumentItem(fullName, text, false, this.LoadDocument, this));
        }

        /// <summary>
        /// For example, a pane with 5 items and ListTopIndex 2 holds 3 documents.
        /// </summary>
        public int Count
        {
            get { return this.RightPaneItems.Count - this.ListTopIndex; }
        }

        public RecentDocumentItem this[int index]
        {
            get { return (RecentDocumentItem)this.RightPaneItems[this.ListTopIndex + index]; }
        }

        /// <summary>
        /// Linear search with an exact, case-sensitive string comparison of full paths; returns -1
        /// when no entry matches.
        /// </summary>
        private int IndexOf(string fullFileName)
        {
            for (int i = 0; i < this.Count; i++)
            {
                if (this[i].FullFileName == fullFileName)
                {
                    return i;
                }
            }
            return -1;
        }

        public void RemoveAt(int index)
        {
            this.RightPaneItems.RemoveAt(this.ListTopIndex + index);
        }

        /// <summary>
        /// Returns whether an entry was found and removed; the argument must be in the same
        /// full-path form that the items store.
        /// </summary>
        public bool Remove(string fileName)
        {
            int num = this.IndexOf(fileName);
            if (num > -1)
            {
                this.RemoveAt(num);
            }
            return num > -1;
        }

        /// <summary>
        /// Once Count reaches MaxDocuments - 1, the last entry in the list is dropped before
        /// inserting.
        /// </summary>
        public void Insert(int index, RecentDocumentItem item)
        {
            // With MaxDocuments 16, the last entry is dropped once 15 exist, so the count goes 15
            // → 14 → 15 and the list tops out at 15.
            if (this.Count >= this.MaxDocuments - 1)
            {
                this.RemoveAt(this.Count - 1);
            }
            this.RightPaneItems.Insert(this.ListTopIndex + index, item);
        }

        /// <summary>
        /// Appends saved entries in stored order after any existing ones, skipping nodes with an
        /// empty Path, then opens the first listed document. Entries are added straight to the
        /// pane, so the Insert limit does not apply. Returns false only when the document, its root
        /// or the section is missing; an empty section still returns true.
        /// </summary>
        public bool GetRecentDocuments()
        {
            if (this.SettingsDocument == null)
                return false;

            XmlNode documentElement = this.SettingsDocument.DocumentElement;
            if (documentElement == null)
                return false;

            XmlNode nodeRecentDocs = null;
            if (this.CalibratorType == CalibratorTypes.Manual)
            {
                nodeRecentDocs = WSD9Xml.GetNode(documentElement, HSEC_RECENTDOCUMENTS);
            }
            else
            {
                nodeRecentDocs = WSD9Xml.GetNode(documentElement, HSEC_RECENTDOCUMENTS_AUTO);
            }

            if (nodeRecentDocs == null)
                return false;

            foreach (XmlNode xnode in nodeRecentDocs.ChildNodes)
            {
                string path = WSD9Xml.GetAttributeValue(xnode, HKEY_RECDOCS_PATH);
                string title = WSD9Xml.GetAttributeValue(xnode, HKEY_RECDOCS_TITLE);
                string pinned = WSD9Xml.GetAttributeValue(xnode, HKEY_RECDOCS_PINNED);
                if (!string.IsNullOrEmpty(path))
                {
                    RecentDocumentItem item = new RecentDocumentItem(path, title, WSD9Utility.lsCBool(pinned), this.LoadDocument, this);
                    this.RightPaneItems.Add(item);
                }
            }
            if (this.Count > 0)
            {
                RecentDocumentItem first = this[0];
                this.LoadDocument(first.FullFileName);
            }
            return true;
        }

        /// <summary>
        /// Rebuilds the selected section: creates it if missing, empties it, then writes one Doc
        /// element per item in pane order, most recent first. Returns false when the document, its
        /// root or the section can't be obtained.
        /// </summary>
        public bool SaveRecentDocuments()
        {
            if (this.SettingsDocument == null)
                return false;

            XmlNode documentElement = this.SettingsDocument.DocumentElement;
            if (documentElement == null)
                return false;

            XmlNode nodeRecentDocs = null;
            if (this.CalibratorType == CalibratorTypes.Manual)
            {
                nodeRecentDocs = WSD9Xml.GetNode(documentElement, HSEC_RECENTDOCUMENTS);
            }
            else
            {
                nodeRecentDocs = WSD9Xml.GetNode(documentElement, HSEC_RECENTDOCUMENTS_AUTO);
            }

            if (nodeRecentDocs == null)
            {
                if (this.CalibratorType == CalibratorTypes.Manual)
                {
                    nodeRecentDocs = WSD9Xml.CreateNode(documentElement, HSEC_RECENTDOCUMENTS);
                }
                else
                {
                    nodeRecentDocs = WSD9Xml.CreateNode(documentElement, HSEC_RECENTDOCUMENTS_AUTO);
                }

                if (nodeRecentDocs == null)
                    return false;
            }

            nodeRecentDocs.RemoveAll();

            foreach (object current in this.RightPaneItems)
            {
                // The title row and the separator are not RecentDocumentItem instances, so this
                // type check skips them.
                RecentDocumentItem recentDocumentItem = current as RecentDocumentItem;
                if (recentDocumentItem != null)
                {
                    XmlNode xnode = WSD9Xml.CreateNode(nodeRecentDocs, HKEY_RECDOCS_ATTR);
                    WSD9Xml.CreateAttribute(xnode, HKEY_RECDOCS_PATH, recentDocumentItem.FullFileName.Trim());
                    WSD9Xml.CreateAttribute(xnode, HKEY_RECDOCS_TITLE, recentDocumentItem.ProjectName.Trim());
                    // Pinned is written as the integer from lsCBoolToInt and read back through
                    // lsCBool on load.
                    WSD9Xml.CreateAttribute(xnode, HKEY_RECDOCS_PINNED, WSD9Utility.lsCBoolToInt(recentDocumentItem.Pinned).ToString());
                    nodeRecentDocs.AppendChild(xnode);
                    xnode = null;
                }
            }
            return true;
        }

        /// <summary>
        /// Label of the title row that the constructor places at pane index 0.
        /// </summary>
        public RibbonLabel RecentFilesTitle
        {
            get { return (RibbonLabel)((this.RightPaneItems[0] as RibbonListItem).Items[0]); }
        }

        public XmlDocument SettingsDocument { get; set; }
        public int MaxDocuments { get; set; }

        public WSD9Localizer Localizer { get; set; }

        public CalibratorTypes CalibratorType { get; set; }
    }
}
