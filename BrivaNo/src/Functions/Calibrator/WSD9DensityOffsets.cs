/*
 * Keeps the list of density offsets and a selected index, stored as one XML file. The file's
 * Densities root holds a CurrentID attribute and one Density element per entry. The constructor
 * loads the file; when it is absent or unreadable, the list starts with a single zero offset
 * instead. The list-wide Changed flag is the OR of the entries' flags: Save writes only while it
 * is set, and the per-entry saves clear it. Backup and Restore snapshot the whole list into an
 * in-memory node for undo, in the same way single entries do.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrivaNo.Functions.Calibrator
{
    public class WSD9DensityOffsets : List<WSD9DensityOffset>
    {
        //--- Constats -------------------------
        public const string HSecDensities = "Densities"; 
        /// <summary>
        /// Attribute on the Densities root that stores CurrentID.
        /// </summary>
        public const string HKeyCurrentID = "CurrentID";
        public const string HKeyDensity = "Density";
        public const string HKeyID = "ID";
        public const string HKeyName = "Name";
        public const string HKeyModifiedBy = "ModifiedBy";
        public const string HKeyModifiedAt = "ModifiedAt";

        /// <summary>
        /// Root of the backup document. BackupNode is a Densities element under it, so the private
        /// Load accepts it on Restore.
        /// </summary>
        private const string HKeyBackupNodeName = "DensityOffsetsBackup";

        //--- Constructors -----------------
        public WSD9DensityOffsets(string fileName)
        {
            // With no file name, the list gets the single default entry and FileName stays empty.
            if (String.IsNullOrEmpty(fileName))
            {
                // Use default density values
                CreateDefaultDensities();
                return;
            }

            FileName = fileName;

            // A file that is missing or unreadable falls back to the default offset, and
            // FileName is kept so that Save can write the file.
            if (!Load(fileName))
            {
                CreateDefaultDensities();
                FileName = fileName;
            }
        }

        //--- Methods ---------------------
        public bool Load(string fileName)
        {
            bool lsResult = false;

            try
            {
                // A missing file returns false without setting Error; only exceptions raised while
                // parsing are kept in Error.
                if (!System.IO.File.Exists(fileName))
                {
                    return lsResult;
                }
                
                // FileName is taken before parsing, so it names this path even if the parse then
                // fails.
                FileName = fileName;

                System.Xml.XmlDocument lsDocument = new System.Xml.XmlDocument();
                lsDocument.Load(fileName);

                System.Xml.XmlNode lsNodeDensities = lsDocument.DocumentElement;

                if (lsNodeDensities == null)
                {
                    return lsResult;
                }

                lsResult = Load(lsNodeDensities);
            }
            catch (Exception ex)
            {
                Error = ex;
                lsResult = false;
            }

            return lsResult;
        }

        private bool Load(System.Xml.XmlNode node)
        {
            bool lsResult = false;

            // The root must be named exactly "Densities"; otherwise the list is left untouched.
            if (!node.Name.Equals(HSecDensities))
            {
                return lsResult;
            }

            string lsCurrentID = TelsaVan.WSD9Xml.GetAttributeValue(node, HKeyCurrentID);

            // CurrentID is read before the list is cleared and is not checked against the number
            // of entries; Current does the range check.
            CurrentID = TelsaVan.WSD9Utility.lsCInt(lsCurrentID);

            Clear();

            foreach (System.Xml.XmlNode childNode in node.ChildNodes)
            {
                // Only Density nodes are added; other child nodes are skipped.
                if (!childNode.Name.Equals(HKeyDensity))
                {
                    continue;
                }
                WSD9DensityOffset newOffset = new WSD9DensityOffset(this);

                // The name was checked above, so this Load cannot reject the node. Each loaded
                // entry ends with Changed false.
                newOffset.Load(childNode);
                Add(newOffset);

                newOffset = null;
            }
            lsResult = true;
            return lsResult;
        }

        public bool Save(string fileName = "")
        {
            bool lsResult = false;

            // A blank argument falls back to FileName, which was set by the constructor or by
            // Load.
            if(String.IsNullOrEmpty(fileName))
            {
                fileName = FileName;
            }

            // When no entry is flagged, nothing is written and false is returned. So false does
            // not by itself mean an error; Error is only set in the catch.
            if (Changed)
            {
                try
                {
                    System.Xml.XmlDocument lsDocument = TelsaVan.WSD9Xml.CreateXmlDocument(HSecDensities);
                    System.Xml.XmlNode lsNodeDensities = lsDocument.DocumentElement;

                    // The per-entry saves clear every Changed flag before the file is written.
                    lsResult = Save(lsNodeDensities);

                    lsDocument.Save(fileName);

                    lsResult = true;
                }
                catch (Exception ex)
                {
                    Error = ex;
                    lsResult = false;
                    // If writing fails, every entry is flagged again so the next Save retries.
                    // This flags all entries, not just the ones that were edited.
                    Changed = true;
                }
            }

            return lsResult;
        }

        private bool Save(System.Xml.XmlNode node)
        {
            bool lsResult = false;

            if (!node.Name.Equals(HSecDensities))
            {
                return lsResult;
            }

            TelsaVan.WSD9Xml.SetAttributeValue(node, HKeyCurrentID, CurrentID.ToString());

            // Entries are written in list order, each into its own Density element.
            foreach (WSD9DensityOffset offset in this)
            {
                System.Xml.XmlNode childNode = TelsaVan.WSD9Xml.CreateNode(node, HKeyDensity);
                offset.Save(childNode);
                childNode = null;
            }

            lsResult = true;

            return lsResult;
        }


        public WSD9DensityOffset Find(double densityValue)
        {
            // Uses exact double equality and returns the first match, or null when none match.
            List < WSD9DensityOffset> lsResult = this.Where(density => density.Value == densityValue).ToList();

            if (lsResult != null && lsResult.Count > 0)
            {
                return lsResult[0];
            }

            return null;
        }

        public WSD9DensityOffset Add(string labName, string modifiedBy, double value)
        {
            WSD9DensityOffset density = new WSD9DensityOffset(this);
            // Id takes the count before adding: with 3 entries, the new one gets Id 3. After
            // removals this can repeat an existing Id until ReIndex runs. A null labName or
            // modifiedBy makes Trim throw.
            density.Id = Count;
            density.LabName = labName.Trim();
            density.ModifiedAt = DateTime.Now;
            density.ModifiedBy = modifiedBy.Trim();
            density.Value = value;
            density.Changed = true;
            base.Add(density);
            return density;
        }

        private void CreateDefaultDensities()
        {
            // FileName is cleared here. The constructor sets it again when a file name was given.
            FileName = string.Empty;
            WSD9DensityOffset density = new WSD9DensityOffset(this);

            density.Id = 0;
            density.LabName = "Default";
            density.Value = 0;
            density.ModifiedAt = DateTime.Now;
            density.ModifiedBy = "System";
            density.Changed = true;
            base.Add(density);

            // Index 0 selects the single default entry.
            CurrentID = 0;
            density = null;
        }

        public void ReIndex()
        {
            // Makes each Id equal its position: after removing the second of three entries, Ids 0
            // and 2 become 0 and 1. Every entry is flagged so that the next Save writes them.
            for (int i = 0; i < this.Count; i++)
            {
                this[i].Id = i;
                this[i].Changed = true;
            }
        }

        public bool Backup()
        {
            BackupNode = null;
          
            System.Xml.XmlDocument lsDocument = TelsaVan.WSD9Xml.CreateXmlDocument(HKeyBackupNodeName);

            // The document created above is reachable only through BackupNode.OwnerDocument.
            BackupNode = TelsaVan.WSD9Xml.CreateNode(lsDocument.DocumentElement,HSecDensities);

            // Save(BackupNode) clears every flag, so the flags are captured by index and restored
            // afterwards to keep pending edits visible.
            bool[] lsChanged = this.Select(density => density.Changed).ToArray();
            bool lsResult = Save(BackupNode);
            for (int i = 0; i < lsChanged.Length; i++)
            {
                this[i].Changed = lsChanged[i];
            }
            return lsResult;
        }

        public bool Restore()
        {
            bool lsResult = false;

            if (BackupNode == null)
            {
                return lsResult;
            }

            // Load clears the list and builds new entry objects, so references to earlier entries
            // no longer belong to the list. The backup is kept for later restores.
            lsResult = Load(BackupNode);
            Changed = false;
            return lsResult;
        }

        //--- Properties -------------------
        public string FileName { get; set; }

        public System.Xml.XmlNode BackupNode { get; set; }

        public Exception Error { get; set; }

        /// <summary>
        /// A list position, not compared with any entry's Id.
        /// </summary>
        public int CurrentID { get; set; }

        public WSD9DensityOffset Current
        {
            get
            {
                // A negative or too-large index, or an empty list, gives null.
                if (CurrentID >= 0 && CurrentID < Count)
                {
                    return this[CurrentID];
                }
                return null;
            }
        }

        public bool Changed
        {
            get
            {
                // An empty list reads as unchanged.
                bool lsResult = false;
                foreach (WSD9DensityOffset density in this)
                {
                    lsResult |= density.Changed;
                }
                return lsResult;
            }
            set
            {
                // Only touches existing entries; on an empty list this has no effect.
                foreach (WSD9DensityOffset density in this)
                {
                    density.Changed = value;
                }
            }
        }
    }
}
