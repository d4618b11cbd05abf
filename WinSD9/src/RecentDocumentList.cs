/*
 * Keeps the recent-documents list inside a ribbon pane's item collection, where the first
 * ListTopIndex items are a title and a separator and the document entries follow. Count, the
 * indexer, Insert and RemoveAt take indices relative to the first entry and offset them by
 * ListTopIndex. Update moves or adds a file at the top. GetRecentDocuments fills the pane from a
 * section of the settings XML, and SaveRecentDocuments writes the entries back to that in-memory
 * XmlDocument, leaving saving it to disk to the caller.
 */
using System;
using System.IO;
using System.Windows.Forms;
using C1.Win.C1Ribbon;
using TelsaVan;
using System.Xml;

namespace WinSD9
{
    public class RecentDocumentList
    {
        public delegate void LoadDocumentDelegate(string filename);
        public readonly RibbonItemCollection RightPaneItems;
        public readonly LoadDocumentDelegate LoadDocument;
        public readonly int ListTopIndex;
        private const string HSEC_RECENTDOCUMENTS = "RecentDocuments";
        private const string HKEY_RECDOCS_ATTR = "Doc";
        private const string HKEY_RECDOCS_PATH = "Path";
        private const string HKEY_RECDOCS_TITLE = "Title";
        private const string HKEY_RECDOCS_PINNED = "Pinned";

        private string HSecRecentDocuments = "RecentDocuments";
        private string HKeyRecentDocumentListTitle = "RecentDocumentListTitle";
        /// <summary>
        /// Clearing the pane first makes ListTopIndex exactly 2 after the title and separator are
        /// added, whatever the collection held before.
        /// </summary>
        public RecentDocumentList(RibbonItemCollection rightPaneItems, LoadDocumentDelegate loadDocument, XmlDocument settingsDocument)
        {
            MaxDocuments = 16;
            RightPaneItems = rightPaneItems;
            LoadDocument = loadDocument;
            SettingsDocument = settingsDocument;
            ((System.Collections.CollectionBase)rightPaneItems).Clear();
            var item = new RibbonListItem(new RibbonLabel(GetText(HKeyRecentDocumentListTitle)));
            item.AllowSelection = false;
            ((RibbonItemCollectionBase) rightPaneItems).Add(item);
            RibbonSeparator separator = new RibbonSeparator();
            RibbonListItem sepItem = new RibbonListItem(separator);
            ((RibbonItemCollectionBase)rightPaneItems).Add(sepItem);
            ListTopIndex = ((System.Collections.CollectionBase)rightPaneItems).Count;
        }
        private string GetText(string key)
        {
            return WinSD9Globals.Localizer.GetText(HSecRecentDocuments, key);
        }
        /// <summary>
        /// An empty name is ignored. FileInfo.FullName turns a relative name into an absolute path,
        /// so entries compare by full path using ordinal, case-sensitive equality in IndexOf.
        /// </summary>
        public void Update(string filename, string title, string note)
        {
            if (filename.Length == 0)
                return;
            var fullFilename = new FileInfo(filename).FullName;
            var s = title;
            if (string.IsNullOrEmpty(s))
                s = note;
            var itemExistsAt = IndexOf(fullFilename);
            // An existing entry is moved to the top rather than duplicated; it is re-created
            // with its pin.
            if (itemExistsAt >= 0)
            {
                var item = this[itemExistsAt];
                
                var pinned = item.Pinned;
                // Removing before inserting lowers Count, so a move never triggers Insert's
                // eviction: with 15 entries, the move goes down to 14 and back up to 15.
                RemoveAt(itemExistsAt);
                Insert(0, new RecentDocumentItem(fullFilename, s, pinned, LoadDocument, this));
                return;
            }
            Insert(0, new RecentDocumentItem(fullFilename, s, false, LoadDocument, this));
        }
        public int Count
        {
            get
            {
                // For example, 5 pane items with ListTopIndex 2 give 3 documents.
                return ((System.Collections.CollectionBase) RightPaneItems).Count - ListTopIndex;
            }
        }
        public RecentDocumentItem this[int index]
        {
            get
            {
                // The cast throws InvalidCastException if the item at that position is not a
                // RecentDocumentItem.
                return (RecentDocumentItem) RightPaneItems[ListTopIndex + index];
            }
        }
        private int IndexOf(string fullFileName)
        {
            for (var index = 0; index < Count; ++index)
            {
                if (this[index].FullFileName == fullFileName)
                    return index;
            }
            return -1;
        }
        public void RemoveAt(int index)
        {
            ((System.Collections.CollectionBase)RightPaneItems).RemoveAt(ListTopIndex + index);
        }
        public bool Remove(string fileName)
        {
            var index = IndexOf(fileName);
            if (index > -1)
                RemoveAt(index);
            return index > -1;
        }
        /// <summary>
        /// Evicts the bottom entry, pinned or not, once Count reaches MaxDocuments - 1. With the
        /// default of 16, inserting into 15 entries removes the last and leaves 15.
        /// </summary>
        public void Insert(int index, RecentDocumentItem item)
        {
            if (Count >= MaxDocuments - 1)
            {
                RemoveAt(Count - 1);
            }
            ((RibbonItemCollectionBase) RightPaneItems).Insert(ListTopIndex + index, item);
        }
        /// <summary>
        /// Returns false when the settings document, its root or the section is missing, and true
        /// otherwise, even for an empty section. Entries without a Path are skipped. The rest are
        /// appended after any existing entries in stored order, without passing through Insert's
        /// cap.
        /// </summary>
        public bool GetRecentDocuments()
        {
            if (SettingsDocument == null)
                return false;
            XmlNode documentElement = SettingsDocument.DocumentElement;
            if (documentElement == null)
                return false;
            XmlNode node = WSD9Xml.GetNode(documentElement, HSEC_RECENTDOCUMENTS);
            if (node == null)
                return false;
            foreach (XmlNode childNode in node.ChildNodes)
            {
                string attributeValue1 = WSD9Xml.GetAttributeValue(childNode, HKEY_RECDOCS_PATH);
                string attributeValue2 = WSD9Xml.GetAttributeValue(childNode, HKEY_RECDOCS_TITLE);
                string attributeValue3 = WSD9Xml.GetAttributeValue(childNode, HKEY_RECDOCS_PINNED);
                if (!string.IsNullOrEmpty(attributeValue1))
                {
                    var recentDoc = new RecentDocumentItem(attributeValue1, attributeValue2, WSD9Utility.lsCBool(attributeValue3), LoadDocument, this);
                    ((RibbonItemCollectionBase) RightPaneItems).Add(recentDoc);
                }
            }
            return true;
        }
        /// <summary>
        /// A missing section is created under the root, and RemoveAll then clears its children and
        /// attributes. Each document entry becomes a Doc element with a trimmed Path and Title, and
        /// Pinned stored as the integer from lsCBoolToInt. The title and separator fail the cast
        /// and are skipped, and pane order is kept so that loading restores it.
        /// </summary>
        public bool SaveRecentDocuments()
        {
            if (SettingsDocument == null)
                return false;
            XmlNode documentElement = SettingsDocument.DocumentElement;
            if (documentElement == null)
                return false;
            XmlNode PathNode = WSD9Xml.GetNode(documentElement, HSEC_RECENTDOCUMENTS);
            if (PathNode == null)
            {
                PathNode = WSD9Xml.CreateNode(documentElement, HSEC_RECENTDOCUMENTS);
                if (PathNode == null)
                    return false;
            }
            PathNode.RemoveAll();
            foreach (var ribbonItem in (System.Collections.CollectionBase) RightPaneItems)
            {
                var recentDocumentItem = ribbonItem as RecentDocumentItem;
                if (recentDocumentItem != null)
                {
                    XmlNode attributeNode = WSD9Xml.CreateNode(PathNode, HKEY_RECDOCS_ATTR);
                    WSD9Xml.CreateAttribute(attributeNode, HKEY_RECDOCS_PATH, recentDocumentItem.FullFileName.Trim());
                    WSD9Xml.CreateAttribute(attributeNode, HKEY_RECDOCS_TITLE, recentDocumentItem.ProjectName.Trim());
                    WSD9Xml.CreateAttribute(attributeNode, HKEY_RECDOCS_PINNED, WSD9Utility.lsCBoolToInt(recentDocumentItem.Pinned).ToString());
                    PathNode.AppendChild(attributeNode);
                }
            }
            return true;
        }
        public RibbonLabel RecentFilesTitle
        {
            get
            {
                // Relies on the constructor's layout: pane item 0 is the title list item, and its
                // first item is the label.
                return (RibbonLabel) ((RibbonListItem) this.RightPaneItems[0]).Items[0];
            }
        }
        public XmlDocument SettingsDocument { get; set; }
        public int MaxDocuments { get; set; }
    }
}
