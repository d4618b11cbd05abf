/*
 * Holds the shared XML element and attribute names that every SNG Load and Save method uses, the
 * default names that the collections seed through CreateDefault, and the name of the project file.
 * Names prefixed XSec are element names and names prefixed XAttr are attribute names. The item
 * classes compare element names ignoring case, while the collection classes and SNGProject compare
 * them exactly.
 */
using System;
using System.IO;

namespace GalvoRo.SpecialFunctions.TxmTester.SNGLib
{
    public class SNGGlobal
    {
        #region Sections

        public const string XSecProject = "Project";
        public const string XAttrVersion = "Version";
        public const string XAttrSelectedIndex = "SelectedIndex";
        public const string XAttrID = "ID";

        public const string XSecSerialNumbers = "SerialNumbers";
        public const string XSecSerialNumber = "SerialNumber";
        public const string XAttrLocationID = "LocationID";
        public const string XAttrOperatorID = "OperatorID";
        public const string XAttrCreatedAt = "CreatedAt";
        public const string XAttrFileName = "FileName";

        public const string XSecLocations = "Locations";
        public const string XSecLocation = "Location";
        public const string XAttrProductID = "ProductID";

        public const string XSecOperators = "Operators";
        public const string XSecOperator = "Operator";

        public const string XSecProducts = "Products";
        public const string XSecProduct = "Product";

        #endregion

        #region Strings

        /// <summary>
        /// GetFileName joins this with the extension below to form "TxmSerialNumbers.senx".
        /// </summary>
        public const string SNGFileName = "TxmSerialNumbers";
        public const string SNGFileNameExtension = "senx";

        /// <summary>
        /// SNGLocations.CreateDefault seeds these in this order, so they receive IDs 0, 1 and 2.
        /// </summary>
        public const string SNGLocation0 = "Budapest";
        public const string SNGLocation1 = "Phoenix";
        public const string SNGLocation2 = "Racine";

        /// <summary>
        /// SNGProducts.CreateDefault seeds these; product 0 is the product every default location
        /// refers to.
        /// </summary>
        public const string SNGProduct0 = "Transmitter";
        public const string SNGProduct1 = "Sensor";

        /// <summary>
        /// This is the only default operator, and it gets ID 0 and location ID 0.
        /// </summary>
        public const string SNGOperator0 = "Anonymous";

        #endregion

        /// <summary>
        /// Appends the fixed file name and extension to a folder path, so a folder "data" becomes
        /// Path.Combine("data", "TxmSerialNumbers.senx").
        /// </summary>
        public static string GetFileName(string path)
        {
            var fileName = $"{SNGFileName}.{SNGFileNameExtension}";
            return Path.Combine(path, fileName);
        }
    }
}
