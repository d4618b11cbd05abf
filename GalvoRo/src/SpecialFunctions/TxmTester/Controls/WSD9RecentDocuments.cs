/*
 * Keeps a most-recent-first list of document paths, mirrors it in a two-column C1FlexGrid and
 * stores it in a section of a settings XML document. Each grid row holds its WSD9RecentDocument in
 * UserData, which is how a row's cell button finds the entry to remove from both the list and the
 * grid. Paths count as the same document when they match ignoring case, so InsertDocument and
 * AddDocument keep one entry per path. Load attaches the settings document; until it has, Save
 * does nothing and returns false.
 */
using C1.Win.C1FlexGrid;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using TelsaVan;
using GalvoRo.Properties;
using GalvoRo;
namespace GalvoRo.SpecialFunctions.TxmTester.Controls
{

    public class WSD9RecentDocument
    {
        /// <summary>
        /// Returns whether the file at FullFilePath exists; Error is cleared first and receives any
        /// exception, which also gives false.
        /// </summary>
        public bool Exists()
        {
            bool fRes = false;
            Error = null;
            try
            {
                fRes = File.Exists(FullFilePath);
            }
            catch (Exception ex)
            {
                fRes = false;
                Error = ex;
            }
            return (fRes);
        }
        public Image Icon { get; set; }
        public Image DeleteIcon { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string ToolTipText { get; set; }
        public string FullFilePath { get; set; }
        public DateTime LastModfied { get; set; }

        public Exception Error { get; set; }

        public Row Row { get; set; }
    }

    public class WSD9RecentDocuments : List<WSD9RecentDocument>
    {
        /// <summary>
        /// Names under which InitializeGrid registers cell styles.
        /// </summary>
        public const string styleText = "styleText";
        public const string styleFileImage = "styleFileImage";
        public const string styleDeleteImage = "styleDeleteImage";

        #region Constants

        /// <summary>
        /// HSEC_RECENTDOCUMENTS names the section element under the root, HKEY_RECDOCS_ATTR each
        /// document element, and HKEY_RECDOCS_PATH that element's path attribute.
        /// </summary>
        private const string HSEC_RECENTDOCUMENTS = ("RecentTxmTesterDocuments");

        private const string HKEY_RECDOCS_ID = ("ID");
        private const string HKEY_RECDOCS_PATH = ("Path");
        private const string HKEY_RECDOCS_ATTR = ("Doc");

        #endregion Constants
        #region Constructors

        /// <summary>
        /// Starts empty and configures the given grid at once.
        /// </summary>
        public WSD9RecentDocuments(C1FlexGrid grid)
            : base()
        {
            Clear();
            InitializeGrid(grid);
        }
        /// <summary>
        /// Resets the grid to no rows and two unfixed columns; the ComboList of "..." gives the
        /// text column's cells an ellipsis button, and its click is handled to remove that row's
        /// document.
        /// </summary>
        public void InitializeGrid(C1FlexGrid grid)
        {
            Grid = grid;
            Grid.Rows.Count = 0;
            Grid.Rows.Fixed = 0;
            Grid.Cols.Count = (int)ColumnEnum.Count;
            Grid.Cols.Fixed = 0;
            Grid.AllowEditing = true;
            Grid.Cols[(int)ColumnEnum.Text].AllowEditing = true;
            Grid.Cols[(int)ColumnEnum.Text].DataType = typeof(string);
            Grid.Cols[(int)ColumnEnum.Text].ComboList = "...";
            Grid.CellButtonClick += Grid_CellButtonClick;
            Grid.Styles.Add(styleText).TextAlign = TextAlignEnum.LeftCenter;
            Grid.Styles.Add(styleFileImage).ImageAlign = ImageAlignEnum.CenterCenter;
            Grid.Styles.Add(styleDeleteImage).ImageAlign = ImageAlignEnum.CenterCenter;
        }

        /// <summary>
        /// Removes the document of the grid's current row from the list and the grid and then saves
        /// the list; e.Cancel is set whether or not anything was removed.
        /// </summary>
        private void Grid_CellButtonClick(object sender, RowColEventArgs e)
        {
            WSD9RecentDocument document = null;
            if ((Grid != null) && (Grid.Parent != null))
            {
                // Grid.Row is the cursor row and is negative when no row is selected, so the range
                // check then skips the removal.
                if ((Grid.Row >= 0) && (Grid.Row < Grid.Rows.Count))
                {
                    Row row = Grid.Rows[Grid.Row];
                    if ((row != null) && (row.UserData != null))
                    {
                        document = row.UserData as WSD9RecentDocument;
                        this.Remove(document);
                        Grid.Rows.Remove(row);
                        Save();
                    }
                }
            }
            e.Cancel = true;
        }
        #endregion Constructors
        #region Helper Classes

        /// <summary>
        /// Column indexes; Count is the number of columns and is used to size the grid.
        /// </summary>
        public enum ColumnEnum
        {
            FileIcon = 0,
            Text = 1,
            Count = 2
        }

        /// <summary>
        /// Two documents are equal when their full paths match ignoring case in the current
        /// culture; a null on either side is never equal.
        /// </summary>
        public class RecentDocumentComparer : IEqualityComparer<WSD9RecentDocument>
        {
            public bool Equals(WSD9RecentDocument x, WSD9RecentDocument y)
            {
                bool fRes = false;
                if ((x == null) || (y == null))
                {
                    return (fRes);
                }
                fRes = x.FullFilePath.Equals(y.FullFilePath, StringComparison.CurrentCultureIgnoreCase);
                return (fRes);
            }

            /// <summary>
            /// Null documents and empty paths hash to 0.
            /// </summary>
            public int GetHashCode(WSD9RecentDocument document)
            {
                if (document == null)
                {
                    return (0);
                }
                if (String.IsNullOrEmpty(document.FullFilePath))
                {
                    return (0);
                }
                return (document.FullFilePath.GetHashCode());
            }
        }

        #endregion Helper Classes
        #region Public Methods

        /// <summary>
        /// Puts the path at the top of the list and the grid, moving it up if it is already
        /// present; for C:\Data\run1.xml the title is run1.xml and the description C:\Data. Missing
        /// icons fall back to the built-in resources.
        /// </summary>
        public WSD9RecentDocument InsertDocument(string fullFilePath,
                string toolTipText = "",
                Image icon = null,
                Image deleteIcon = null)
        {
            WSD9RecentDocument document = new WSD9RecentDocument();
            document.FullFilePath = fullFilePath;
            document.Title = Path.GetFileName(fullFilePath);
            document.Description = Path.GetDirectoryName(fullFilePath);
            document.ToolTipText = toolTipText;
            if (icon == null)
            {
                document.Icon = Resources.DocumentHS;
            }
            else
            {
                document.Icon = icon;
            }
            if (deleteIcon == null)
            {
                document.DeleteIcon = Resources.RemoveRecentDoc;
            }
            else
            {
                document.DeleteIcon = deleteIcon;
            }

            RecentDocumentComparer recentDocumentComparer = new RecentDocumentComparer();
            // An existing entry for the same path is removed from the list and its grid row is
            // removed before reinserting, so the path appears once and first.
            if (this.Contains(document, recentDocumentComparer))
            {
                this.RemoveAll(existing => recentDocumentComparer.Equals(existing, document));
                RemoveDocumentFromGrid(document);
            }

            this.Insert(0, document);
            InsertDocumentToGrid(document);

            return (document);
        }

        /// <summary>
        /// Appends the path at the end unless the list already has it; the returned object is the
        /// new one even when it was not added.
        /// </summary>
        public WSD9RecentDocument AddDocument(string fullFilePath,
            string toolTipText = "",
            Image icon = null,
            Image deleteIcon = null)
        {
            WSD9RecentDocument document = new WSD9RecentDocument();
            document.FullFilePath = fullFilePath;
            document.Title = Path.GetFileName(fullFilePath);
            document.Description = Path.GetDirectoryName(fullFilePath);
            document.ToolTipText = toolTipText;
            if (icon == null)
            {
                document.Icon = Resources.DocumentHS;
            }
            else
            {
                document.Icon = icon;
            }
            if (deleteIcon == null)
            {
                document.DeleteIcon = Resources.RemoveRecentDoc;
            }
            else
            {
                document.DeleteIcon = deleteIcon;
            }
            RecentDocumentComparer recentDocumentComparer = new RecentDocumentComparer();
            if (!this.Contains(document, recentDocumentComparer))
            {
                this.Add(document);
                AddtDocumentToGrid(document);
            }
            return (document);
        }
        /// <summary>
        /// Grid methods do nothing unless the grid has a parent control; the text cell shows the
        /// title and folder on two lines, hence the row height of 32, and UserData links the row
        /// back to its document.
        /// </summary>
        public void AddtDocumentToGrid(WSD9RecentDocument document)
        {
            if ((Grid != null) && (Grid.Parent != null))
            {
                Row row = Grid.AddItem("");
                Grid.SetCellImage(row.Index, (int)ColumnEnum.FileIcon, document.Icon);
                Grid.SetCellStyle(row.Index, (int)ColumnEnum.FileIcon,
                    Grid.Styles[styleFileImage]);
                Grid[row.Index, (int)ColumnEnum.Text] = string.Format("{0}\r\n{1}", document.Title,
                    document.Description);
                row.UserData = document;
                row.Height = 32;
            }
        }

        public void InsertDocumentToGrid(WSD9RecentDocument document)
        {
            if ((Grid != null) && (Grid.Parent != null))
            {
                // Index 0 places the new row first, matching InsertDocument's position in the
                // list.
                Row row = Grid.AddItem("", 0);
                Grid.SetCellImage(row.Index, (int)ColumnEnum.FileIcon, document.Icon);
                Grid.SetCellStyle(row.Index,(int)ColumnEnum.FileIcon,
                    Grid.Styles[styleFileImage]);
                Grid[row.Index, (int)ColumnEnum.Text] = string.Format("{0}\r\n{1}", document.Title,
                    document.Description);
                row.UserData = document;
                row.Height = 32;
            }
        }

        /// <summary>
        /// Removes only the first row whose document matches by path and returns whether one was
        /// found; the loop stops right after removing, so it does not keep enumerating the changed
        /// row collection.
        /// </summary>
        public bool RemoveDocumentFromGrid(WSD9RecentDocument document)
        {
            bool fRes = false;
            if ((Grid != null) && (Grid.Parent != null))
            {
                RecentDocumentComparer comparer = new RecentDocumentComparer();
                foreach (Row row in Grid.Rows)
                {

                    WSD9RecentDocument tmpDocument = row.UserData as WSD9RecentDocument;
                    if (comparer.Equals(tmpDocument, document))
                    {
                        Grid.Rows.Remove(row);
                        fRes = true;
                        break;
                    }
                }
            }
            return (fRes);
        }

        /// <summary>
        /// Returns false without touching the list when the document, its root or the section is
        /// missing; otherwise the stored paths replace the list in file order.
        /// </summary>
        public bool Load(XmlDocument settingsDocument)
        {
            bool fRes = false;
            if (settingsDocument == null)
            {
                return (fRes);
            }
            // Stored before the checks below, so a later Save writes to this document even when
            // the section is absent.
            SettingsDocument = settingsDocument;
            XmlNode rootNode = SettingsDocument.DocumentElement;
            if (rootNode == null)
            {
                return (fRes);
            }
            XmlNode recentDocumentNode = TelsaVan.WSD9Xml.GetNode(rootNode, HSEC_RECENTDOCUMENTS);
            if (recentDocumentNode == null)
            {
                return (fRes);
            }
            Clear();
            foreach (XmlNode documentNode in recentDocumentNode.ChildNodes)
            {
                String documentPath = TelsaVan.WSD9Xml.GetAttributeValue(documentNode, HKEY_RECDOCS_PATH);
                if (!String.IsNullOrEmpty(documentPath))
                {
                    // Empty Path attributes are skipped and AddDocument drops repeated paths, so
                    // the Save that follows rewrites the section without them.
                    AddDocument(documentPath);
                }
            }
            Save();
            // The last column stretches to fill the grid, and the first row is selected when there
            // are any rows.
            Grid.ExtendLastCol = true;
            Grid.AutoSizeCols();
            if (Grid.Rows.Count > 0)
            {
                Grid.Row = 0;
            }
            fRes = true;
            return (fRes);
        }

        /// <summary>
        /// Rewrites the section from the list, creating the section if it is missing; returns false
        /// when there is no settings document or root, or when the section cannot be created.
        /// </summary>
        public bool Save()
        {
            if (SettingsDocument == null)
            {
                return (false);
            }
            XmlNode rootNode = SettingsDocument.DocumentElement;
            if (rootNode == null)
            {
                return (false);
            }
            XmlNode recentDocumentNode = TelsaVan.WSD9Xml.GetNode(rootNode, HSEC_RECENTDOCUMENTS);
            if (recentDocumentNode == null)
            {
                recentDocumentNode = TelsaVan.WSD9Xml.CreateNode(rootNode, HSEC_RECENTDOCUMENTS);
                if (recentDocumentNode == null)
                {
                    return (false);
                }
            }
            // All existing children are removed so the section matches the list exactly: one
            // element with a trimmed Path per document, in list order.
            recentDocumentNode.RemoveAll();
            foreach (WSD9RecentDocument document in this)
            {
                XmlNode documentNode = TelsaVan.WSD9Xml.CreateNode(recentDocumentNode, HKEY_RECDOCS_ATTR);
                TelsaVan.WSD9Xml.CreateAttribute(documentNode, HKEY_RECDOCS_PATH, document.FullFilePath.Trim());
                recentDocumentNode.AppendChild(documentNode);
                documentNode = null;
            }
            return (true);
        }

        #endregion Public Methods

        #region Public Properties

        public C1FlexGrid Grid { get; set; }
        public XmlDocument SettingsDocument { get; set; }

        #endregion Public Properties
    }
}
