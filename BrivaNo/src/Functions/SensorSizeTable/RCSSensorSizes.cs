/*
 * Keeps the sensor-size table as a list of RCSSensorSize entries and stores it as XML whose root
 * is Sensors, with one Sensor child per entry. The public Load and Save add file handling around
 * private node-level versions, which check the root name, clear the list or node, and hand each
 * element to RCSSensorSize.Load or Save. The constructor's Transmitter is shared by every entry,
 * since each entry reads it from its parent. Backup and Restore reuse the node-level methods on an
 * in-memory document held in BackupNode, and CreateDefaultSizes fills the list with fixed entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelsaVan;
using System.Xml;

namespace BrivaNo.Functions.SensorSizeTable
{
    public class RCSSensorSizes : List<RCSSensorSize>
    {

        #region keys
        /// <summary>
        /// Element and attribute names shared with RCSSensorSize; changing one makes files written
        /// under the old name unreadable, because every lookup is by name.
        /// </summary>
        public const string HSecSensors = "Sensors";
        public const string HKeySensor = "Sensor";
        public const string HKeyId = "Id";
        public const string HKeyName = "Name";
        public const string HKeyTubes = "Tubes";
        public const string HKeySize = "Size";
        public const string HKeyFlowFactor = "FlowFactor";
        public const string HKeyMaxFlow = "MaxFlow";
        public const string HKeyDensityAlpha = "DensityAlpha";
        public const string HKeyDensityBeta = "DensityBeta";
        public const string HKeyDriveGain = "DriveGain";
        public const string HKeyDriveDerivate = "DriveDerivate";
        public const string HKeyDriveIntegral = "DriveIntegral";
        public const string HKeyHammer = "Hammer";
        public const string HKeyError = "Error";
        public const string HKeyZeroStabilityError = "ZeroStabilityError";
        public const string HKeyLastModifiedAt = "LastModifiedAt";
        private const string HKeyBackupNodeName = "SensorSizesBackup";
        public const string SensorSizeFileName = "rcsSizeTable.xml";
        #endregion


        /// <summary>
        /// Set the transmitter here, before entries are created: each RCSSensorSize copies
        /// Parent.Transmitter into its values in its constructor, so changing the property later
        /// does not reach existing entries.
        /// </summary>
        public RCSSensorSizes(IWSD9Transmitter transmitter)
        {
            Transmitter = transmitter;
        }

        #region Properties
        /// <summary>
        /// Holds only exceptions caught by the file-level Load and Save; a failed entry's cause
        /// stays in that entry's LastError.
        /// </summary>
        public Exception Error { get; set; }
        public string FileName { get; set; }
        public XmlNode BackupNode { get; set; }
        public IWSD9Transmitter Transmitter { get; set; }
        #endregion

        #region load/save

        /// <summary>
        /// A null or empty name returns false without setting Error. FileName is updated whenever
        /// the file parsed, even if the node-level load returned false.
        /// </summary>
        public bool Load(string fileName)
        {
            bool result = false;
            Error = null;
            if (string.IsNullOrEmpty(fileName))
                return result;
            XmlDocument xDoc = new XmlDocument();
            // With no resolver, the document fetches no external DTDs or entities named in the
            // file.
            xDoc.XmlResolver = null;
            try
            {

                xDoc.Load(fileName);
                XmlNode parentNode = xDoc.DocumentElement;
                result = Load(parentNode);
                this.FileName = fileName;
            }
            catch (Exception ex)
            {
                Error = ex;
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Loads the RCS Sensor Size Table from the parameter file
        /// </summary>
        /// <param name="sensorsNode">The node which defines the list of sensor sizes</param>
        /// <returns>true or false</returns>
        private bool Load(XmlNode sensorsNode)
        {
            bool result = false;
            if (sensorsNode == null)
                return result;
            // The root must be named Sensors, compared ignoring case under the current culture;
            // any other root returns false and leaves the list untouched.
            if (!sensorsNode.Name.Equals(RCSSensorSizes.HSecSensors, StringComparison.CurrentCultureIgnoreCase))
                return result;
            result = true;
            // Cleared before reading, so a failed load leaves only the entries added before the
            // failure.
            base.Clear();
            foreach (XmlNode node in sensorsNode)
            {
                RCSSensorSize sensorsize = new RCSSensorSize(this);
                // Because of &=, once one entry fails no later entry is added even if it loads:
                // with three children where the second fails, only the first is kept and false is
                // returned. Every child node is handed to RCSSensorSize.Load, not only Sensor
                // elements.
                result &= sensorsize.Load(node);
                if (result)
                    base.Add(sensorsize);
                sensorsize = null;
            }
            return result;
        }

        /// <summary>
        /// FileName takes the new name even if saving then fails.
        /// </summary>
        public bool Save(string fileName)
        {
            bool result = false;
            this.FileName = fileName;
            Error = null;
            try
            {
                XmlDocument xDoc = WSD9Xml.CreateXmlDocument(RCSSensorSizes.HSecSensors);
                XmlNode parentNode = xDoc.DocumentElement;
                result = Save(parentNode);
                // The file is written only when every entry saved, so a partly built table never
                // replaces the file on disk.
                if (result)
                    xDoc.Save(fileName);

            }
            catch (Exception ex)
            {
                Error = ex;
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Saves a list of RCSSensorSize items in a xml node
        /// </summary>
        /// <param name="sensorsNode">Root node for this list</param>
        /// <returns>true or false</returns>
        private bool Save(XmlNode sensorsNode)
        {
            bool result = false;
            if (sensorsNode == null)
                return result;
            if (!sensorsNode.Name.Equals(RCSSensorSizes.HSecSensors, StringComparison.CurrentCultureIgnoreCase))
                return result;
            result = true; //ok, we are here if we had success
            // RemoveAll drops the node's children and attributes, so saving into a used node
            // replaces its content instead of appending.
            sensorsNode.RemoveAll(); // clears all grid entries
            foreach (RCSSensorSize item in this)
            {
                XmlNode subNode = WSD9Xml.CreateNode(sensorsNode, RCSSensorSizes.HKeySensor);
                // A failed entry does not stop later ones being written; false only keeps the
                // file-level Save from writing the document.
                result &= item.Save(subNode);
            }
            return result;
        }




        #endregion
        /// <summary>
        /// Replaces the whole list with ten built-in entries, ids 0 to 9 in list order, and returns
        /// 10; arguments follow CreateSensorSize's parameter order.
        /// </summary>
        public int CreateDefaultSizes()
        {
            Clear();
            Add(CreateSensorSize(0, "RCS-005", 1, 1.38, 107.4, 0.0038, -5.699, 74215.5, 5.0, 7, 0.40, RCSSensorSize.HammerModeEnum.Off, 0.001, 0.00025));
            Add(CreateSensorSize(1, "RCS-008", 1, 2.08, 150, 0.01512, -7.489, 404325, 6, 8.0, 0.9, RCSSensorSize.HammerModeEnum.Off, 0.001, 0.00025));
            Add(CreateSensorSize(2, "RCS-018", 2, 3.34, 10166, 0.1512, -18.148, 145772.7, 7.0, 9.0, 0.25, RCSSensorSize.HammerModeEnum.SineSweep, 0.002, 0.0005));
            Add(CreateSensorSize(3, "RCS-025", 2, 4.57, 10880, 0.3024, -9.504, 68216, 7.0, 6.0, 0.30, RCSSensorSize.HammerModeEnum.SineSweep, 0.002, 0.0005));
            Add(CreateSensorSize(4, "RCS-050", 2, 10.22, 74405, 1.66319, -5.606, 90728, 9.00, 4.00, 0.6, RCSSensorSize.HammerModeEnum.SineSweep, 0.002, 0.0005));
            Add(CreateSensorSize(5, "RCS-100", 2, 20.00, 90079, 7.55995, -2.853, 13633, 10.00, 5.00, 0.85, RCSSensorSize.HammerModeEnum.SineSweep, 0.001, 0.00025));
            Add(CreateSensorSize(6, "RCS-150", 2, 26.00, 28400, 11.3399, -2.708, 30550, 10.00, 5.00, 1.00, RCSSensorSize.HammerModeEnum.SineSweep, 0.001, 0.00025));
            Add(CreateSensorSize(7, "RCS-200", 2, 47.000, 278640, 12.859, -2.808, 26576, 10.00, 5.00, 1.00, RCSSensorSize.HammerModeEnum.SineSweep, 0.001, 0.00025));
            Add(CreateSensorSize(8, "RCS-300", 2, 52.5, 295840, 39.3117, -1.537, 6748, 12.00, 5.00, 1.00, RCSSensorSize.HammerModeEnum.SineSweep, 0.001, 0.00025));
            Add(CreateSensorSize(9, "RCS-400", 2, 72.9, 110000, 90.7194, -0.050, 1500, 12.00, 5.00, 2.00, RCSSensorSize.HammerModeEnum.SineSweep, 0.001, 0.00025));

            return this.Count;
        }

        public RCSSensorSize CreateSensorSize(int id, string name, int tubes, double size,
            double flowFactor, double maxFlow, double densityAlpha, double densityBeta, double driveGain,
            double driveDerivate, double driveIntegral, RCSSensorSize.HammerModeEnum hammer, double error,
            double zeroStabilityError)
        {

            // The nested form Size = { Value = size } sets Value on the WSD9FPValue the
            // constructor already made, keeping its transmitter and constant settings, instead of
            // assigning a new object.
            RCSSensorSize result = new RCSSensorSize(this)
            {
                Id = id
            ,
                Name = name
            ,
                Tubes = tubes
            ,
                Size = { Value = size }
            ,
                FlowFactor = { Value = flowFactor }
            ,
                MaxFlow = { Value = maxFlow }
            ,
                DensityAlpha = { Value = densityAlpha }
            ,
                DensityBeta = { Value = densityBeta }
            ,
                DriveGain = { Value = driveGain }
            ,
                DriveDerivate = { Value = driveDerivate }
            ,
                DriveIntegral = { Value = driveIntegral }
            ,
                Error = { Value = error }
            ,
                ZeroStabilityError = { Value = zeroStabilityError }
            ,
                Hammer = hammer,
                LastModifiedAt = DateTime.Now
            };

            // The entry is returned without being added to the list.
            return result;
        }

        /// <summary>
        /// Gets a RCSSensor by Id
        /// </summary>
        /// <param name="index">Sensor Id</param>
        /// <returns>Sensor size entry</returns>
        public RCSSensorSize GetSensor(int index)
        {
            // Searches the Id property, not the position, and returns the first match in list
            // order or null.
            List<RCSSensorSize> list = (from sensor in this where sensor.Id == index select sensor).ToList();
            if (list.Count > 0)
                return list[0];
            return null;
        }

        /// <summary>
        /// Gets a RCSSensor by Name
        /// </summary>
        /// <param name="name">Sensor Name</param>
        /// <param name="typeNumberOnly">Just name, i.e. RCS-25 or complete RCF-TS-TS-RCS-25</param>
        /// <returns>Sensor size entry</returns>
        public RCSSensorSize GetSensor(string name, bool typeNumberOnly = false)
        {
            List<RCSSensorSize> list;
            if (typeNumberOnly)
            {
                // EndsWith is case-sensitive and uses the current culture, so "025" and "25" both
                // match "RCS-025"; the first name in list order that ends with the text is
                // returned.
                list = (from sensor in this where sensor.Name.EndsWith(name) select sensor).ToList();
                if (list.Count > 0)
                    return list[0];
                return null;
            }
            else
            {
                // Whole-name match, ignoring case under the current culture.
                list = (from sensor in this where sensor.Name.Equals(name, StringComparison.CurrentCultureIgnoreCase) select sensor).ToList();
                if (list.Count > 0)
                    return list[0];
                return null;
            }
        }

        /// <summary>
        /// Reindexes all the items in the list
        /// </summary>
        public void Reindex()
        {
            // Each Id becomes its position, 0 to Count-1, so after removals or reordering ids have
            // no gaps or duplicates and GetSensor(int) finds entries by position.
            for (int i = 0; i < this.Count; i++)
                this[i].Id = i;
        }

        /// <summary>
        /// Backs up the current content
        /// </summary>
        /// <returns>true or false</returns>
        public bool Backup()
        {
            BackupNode = null;
            // The backup lives in its own in-memory document, root SensorSizesBackup with a
            // Sensors child, so the node-level Save's name check passes and nothing touches the
            // disk; any earlier backup is discarded.
            XmlDocument xDoc = WSD9Xml.CreateXmlDocument(HKeyBackupNodeName);
            BackupNode = WSD9Xml.CreateNode(xDoc.DocumentElement, HSecSensors);
            return this.Save(BackupNode);
        }

        /// <summary>
        /// Restores a previous backup
        /// </summary>
        /// <returns>true or false</returns>
        public bool Restore()
        {
            bool result = false;
            if (BackupNode == null)
                return result;
            // Loading clears the list first; BackupNode is kept, so the same backup can be
            // restored again.
            result = Load(BackupNode);

            return result;
        }

    }
}
