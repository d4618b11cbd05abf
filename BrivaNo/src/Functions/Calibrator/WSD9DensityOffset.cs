/*
 * Holds one named density offset value, along with who last changed it and when, and moves it to
 * and from a Density XML element. The property setters raise Changed only when a value actually
 * differs. Load and Save clear Changed, so the flag means the entry was edited since it was last
 * read or written. Backup serializes the entry into a private in-memory document, and Restore
 * reloads it from there, giving a single level of undo.
 */
using System;

namespace BrivaNo.Functions.Calibrator
{
    public class WSD9DensityOffset
    {
        private string _labName;
        private double _value;
        private string _modifiedBy;
        private DateTime _modifiedAt;

        /// <summary>
        /// Root element of the in-memory backup document. Restore finds the entry by path, so it
        /// does not depend on this name.
        /// </summary>
        private const string HKeyBackupNodeName = "DensityOffsetBackup";

        /// <summary>
        /// Parent is only stored; nothing in this class reads it.
        /// </summary>
        public WSD9DensityOffset(WSD9DensityOffsets parent)
        {
            Parent = parent;
        }

        public bool Load(System.Xml.XmlNode densityNode)
        {
            bool lsResult = false;

            // Only an element named exactly "Density" (case-sensitive) is accepted. Null or any
            // other element returns false and leaves the entry unchanged.
            if(densityNode == null || !densityNode.Name.Equals("Density"))
            {
                return lsResult;
            }

            string lsId = TelsaVan.WSD9Xml.GetAttributeValue(densityNode, "ID");
            Id = TelsaVan.WSD9Utility.lsCInt(lsId);
            LabName = TelsaVan.WSD9Xml.GetAttributeValue(densityNode, "Name");
            ModifiedBy = TelsaVan.WSD9Xml.GetAttributeValue(densityNode, "ModifiedBy");
            
            string lsModifiedAt = TelsaVan.WSD9Xml.GetAttributeValue(densityNode, "ModifiedAt");
            long tics = 0;
            // ModifiedAt is stored as the long from DateTime.ToBinary, which keeps the Kind as
            // well as the ticks. Text that does not parse, including a missing attribute, reads as
            // the current local time.
            if (long.TryParse(lsModifiedAt, out tics))
            {
                ModifiedAt = DateTime.FromBinary(tics);
            }
            else
            {
                ModifiedAt = DateTime.Now;
            }

            Value = TelsaVan.WSD9Utility.lsCDbl(densityNode.InnerText);

            // Every setter above raises Changed, so it is cleared last to mark the loaded entry as
            // matching its source.
            Changed = false;

            lsResult = true;
            return lsResult;

        }

        public bool Save(System.Xml.XmlNode densityNode)
        {
            // Old attributes are removed first so that none survive when the same node is
            // rewritten. A null LabName or ModifiedBy makes the ToString calls below throw.
            densityNode.Attributes.RemoveAll();
            TelsaVan.WSD9Xml.CreateAttribute(densityNode, "ID", Id.ToString());
            TelsaVan.WSD9Xml.CreateAttribute(densityNode, "Name", LabName.ToString());
            TelsaVan.WSD9Xml.CreateAttribute(densityNode, "ModifiedBy", ModifiedBy.ToString());
            TelsaVan.WSD9Xml.CreateAttribute(densityNode, "ModifiedAt", ModifiedAt.ToBinary().ToString());
            // Value is written with the current culture's number format.
            densityNode.InnerText = Value.ToString();

            Changed = false;
            
            return true;
        }

        public bool Backup()
        {
            BackupDocument = null;

            BackupDocument = TelsaVan.WSD9Xml.CreateXmlDocument(HKeyBackupNodeName);
            System.Xml.XmlNode lsDensityNode = BackupDocument.CreateElement("Density");
            BackupDocument.DocumentElement.AppendChild(lsDensityNode);
            
            // Save clears Changed, so the flag is captured and put back; otherwise taking a backup
            // would hide pending edits.
            bool lsChanged = Changed;
            bool lsResult = Save(lsDensityNode);
            Changed = lsChanged;
            return lsResult;
        }

        public bool Restore()
        {
            bool lsResult = false;

            if (BackupDocument == null)
            {
                return lsResult;
            }

            lsResult = Load(BackupDocument.SelectSingleNode("/*/Density"));
            Changed = false;
            return lsResult;
        }

        //--- Properties -------------------------
        public WSD9DensityOffsets Parent { get; set; }

        
        public System.Xml.XmlDocument BackupDocument { get; set; }

        public string LabName
        {
            get { return _labName; }
            set
            {
                // When the stored name is null or empty, any assignment raises Changed, even one
                // that assigns the same empty value. Otherwise only a value that differs (ordinal,
                // case-sensitive) raises it.
                if (String.IsNullOrEmpty(_labName))
                {
                    _labName = value;
                    Changed = true;
                }
                else if (!_labName.Equals(value))
                {
                    _labName = value;
                    Changed = true;
                }
            }
        }

        public double Value
        {
            get { return _value; }
            set
            {
                // Exact comparison: assigning 0.1 over 0.1 does not raise Changed, but any
                // difference in the last bit does.
                if (_value != value)
                {
                    _value = value;
                    Changed = true;
                }
            }
        }

        public string ModifiedBy
        {
            get { return _modifiedBy; }
            set
            {
                // Same rule as LabName: an empty stored value always flags the change.
                if (String.IsNullOrEmpty(_modifiedBy))
                {
                    _modifiedBy = value;
                    Changed = true;
                }
                else if (!_modifiedBy.Equals(value))
                {
                    _modifiedBy = value;
                    Changed = true;
                }
            }
        }

        public DateTime ModifiedAt
        {
            get { return _modifiedAt; }
            set
            {
                if (_modifiedAt != value)
                {
                    _modifiedAt = value;
                    Changed = true;
                }
            }
        }

        /// <summary>
        /// Written directly by Load, Save, Backup and Restore, and by the owning WSD9DensityOffsets
        /// list.
        /// </summary>
        public bool Changed { get; set; }

        public int Id { get; set; }
    }
}
