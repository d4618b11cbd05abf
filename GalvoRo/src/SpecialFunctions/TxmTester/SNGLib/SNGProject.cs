/*
 * Loads and saves the whole serial-number project as one XML document. The document's Project root
 * carries a Version attribute and holds SerialNumbers, Locations, Operators and Products sections,
 * each handled by its own collection class. The constructor tries to load the given file; when
 * that fails, it builds all four collections with their defaults, saves them to the same file and,
 * if saving works, loads the file back. Every collection keeps this project as its Parent, which
 * the items use to resolve product, location and operator IDs across collections. Errors are
 * caught and kept in Error rather than thrown.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using TelsaVan;

namespace GalvoRo.SpecialFunctions.TxmTester.SNGLib
{
    public class SNGProject
    {
        #region Public constructors

        /// <summary>
        /// If the file is missing, unreadable or incomplete, the defaults replace anything
        /// partially loaded. Reloading after a successful Save sets FileName, which only Load
        /// assigns, so the parameterless Save then writes to the same file.
        /// </summary>
        public SNGProject(string fileName)
        {
            if (!Load(fileName))
            {
                if (Locations != null)
                {
                    Locations = null;
                }
                Locations = new SNGLocations(this);
                Locations.CreateDefault();

                if (Operators != null)
                {
                    Operators = null;
                }
                Operators = new SNGOperators(this);
                Operators.CreateDefault();

                if (Products != null)
                {
                    Products = null;
                }
                Products = new SNGProducts(this);
                Products.CreateDefault();

                if (SerialNumbers != null)
                {
                    SerialNumbers = null;
                }
                SerialNumbers = new SNGSerialNumbers(this);
                SerialNumbers.CreateDefault();

                if (Save(fileName))
                {
                    Load(fileName);
                }
            }
        }

        #endregion
        #region Private methods

        /// <summary>
        /// Returns false without reading the sections when the root is not named exactly Project or
        /// has no Version. Each section is loaded into a fresh collection, and the results are
        /// combined with &amp;=, so one failing section makes the whole load false while the other
        /// sections still load. Changed is cleared only when every section succeeded.
        /// </summary>
        private bool Load(string fileName)
        {
            var result = false;

            Error = null;

            try
            {
                var doc = new XmlDocument();
                doc.Load(fileName);

                XmlNode nodeProject = doc.DocumentElement;
                if (nodeProject != null && !nodeProject.Name.Equals(SNGGlobal.XSecProject))
                {
                    return result;
                }

                Version = WSD9Xml.GetAttributeValue(nodeProject, SNGGlobal.XAttrVersion);
                if (string.IsNullOrEmpty(Version))
                {
                    return result;
                }
                result = true;

                var nodeSerialNumbers = WSD9Xml.GetNode(nodeProject, SNGGlobal.XSecSerialNumbers);
                if (SerialNumbers != null)
                {
                    SerialNumbers = null;
                }
                SerialNumbers = new SNGSerialNumbers(this);
                result &= SerialNumbers.Load(nodeSerialNumbers);

                var nodeLocations = WSD9Xml.GetNode(nodeProject, SNGGlobal.XSecLocations);
                if (Locations != null)
                {
                    Locations = null;
                }
                Locations = new SNGLocations(this);
                result &= Locations.Load(nodeLocations);

                var nodeOperators = WSD9Xml.GetNode(nodeProject, SNGGlobal.XSecOperators);
                if (Operators != null)
                {
                    Operators = null;
                }
                Operators = new SNGOperators(this);
                result &= Operators.Load(nodeOperators);

                var nodeProducts = WSD9Xml.GetNode(nodeProject, SNGGlobal.XSecProducts);
                if (Products != null)
                {
                    Products = null;
                }
                Products = new SNGProducts(this);
                result &= Products.Load(nodeProducts);

                // FileName is set whenever no exception occurred, even if a section reported
                // failure.
                FileName = fileName;
            }
            catch (Exception ex)
            {
                Error = ex;
                result = false;
            }

            if (result)
            {
                Changed = false;
            }
            return result;
        }

        #endregion
        #region Public methods

        /// <summary>
        /// Writes to FileName, which stays unset until a Load has reached the end of its try block.
        /// </summary>
        public bool Save() => Save(FileName);

        /// <summary>
        /// Builds a new document with the running application's product version as Version, and
        /// adds one section per collection in the same order Load reads them. The file is written
        /// only when every section reports success, so a failing section leaves the file on disk
        /// unchanged. Changed is cleared after a write. All four collections must be set before
        /// calling.
        /// </summary>
        public bool Save(string fileName)
        {
            bool result = false;

            Error = null;

            try
            {
                var document = WSD9Xml.CreateXmlDocument(SNGGlobal.XSecProject);

                XmlElement nodeProject = document.DocumentElement;
                WSD9Xml.CreateAttribute(nodeProject, SNGGlobal.XAttrVersion, Application.ProductVersion);
                result = true;

                var nodeSerialNumbers = WSD9Xml.CreateNode(nodeProject, SNGGlobal.XSecSerialNumbers);
                result &= SerialNumbers.Save(nodeSerialNumbers);

                var nodeLocations = WSD9Xml.CreateNode(nodeProject, SNGGlobal.XSecLocations);
                result &= Locations.Save(nodeLocations);

                var nodeOperators = WSD9Xml.CreateNode(nodeProject, SNGGlobal.XSecOperators);
                result &= Operators.Save(nodeOperators);

                var nodeProducts = WSD9Xml.CreateNode(nodeProject, SNGGlobal.XSecProducts);
                result &= Products.Save(nodeProducts);

                if (result)
                {
                    document.Save(fileName);

                    Changed = false;
                    result = true;
                }
            }
            catch (Exception ex)
            {
                Error = ex;
                result = false;
            }

            return result;
        }

        #endregion

        #region Public members

        public SNGSerialNumbers SerialNumbers { get; set; }
        public SNGLocations Locations { get; set; }
        public SNGOperators Operators { get; set; }
        public SNGProducts Products { get; set; }

        public string FileName { get; set; }

        public Exception Error { get; set; }

        /// <summary>
        /// Returns true when any of the four collections reports a change. Setting it passes the
        /// value to each collection and from there to every item. All four collections must be set.
        /// </summary>
        public bool Changed
        {
            get
            {
                bool changed = false;
                changed |= SerialNumbers.Changed;
                changed |= Locations.Changed;
                changed |= Operators.Changed;
                changed |= Products.Changed;
                return changed;
            }
            set
            {
                SerialNumbers.Changed = value;
                Locations.Changed = value;
                Operators.Changed = value;
                Products.Changed = value;
            }
        }

        public string Version { get; set; }

        #endregion
    }
}
