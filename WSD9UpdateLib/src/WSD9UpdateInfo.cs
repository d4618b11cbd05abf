using System;
using System.Windows.Forms;

namespace WSD9UpdateLib
    {
    /// <summary>
    /// Describes the current software version.
    /// </summary>
    [Serializable]
    public class WSD9UpdateInfo
        {
        #region Enumerators

        /// <summary>
        /// Value to compare.
        /// </summary>
        public enum WSD9CompareEnum
            {
            /// <summary>
            /// Equal.
            /// </summary>
            Equal,
            /// <summary>
            /// Less.
            /// </summary>
            Less,
            /// <summary>
            /// Greater.
            /// </summary>
            Greater,
            /// <summary>
            /// Not equal.
            /// </summary>
            NotEqual
            }

        #endregion

        #region |   Properties   |

        /// <summary>
        /// FTP file object. The remote ftp file that contains update.
        /// </summary>
        public WSD9FtpFile FtpFile { get; set; }

        /// <summary>
        /// Full file name.
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// Software name.
        /// </summary>
        public string SoftwareName { get; set; }

        /// <summary>
        /// Vendor name.
        /// </summary>
        public string VendorName { get; set; }

        /// <summary>
        /// Software version.
        /// </summary>
        public string SoftwareVersion
            {
            get
                {
                return string.Format ("{0:D}.{1:D}.{2:D}.{3:D}",
                    MajorVersion, MinorVersion, 
                    BuildNumber, Revision);
                }
            set
                {
                // A null or empty value, or one with fewer than three fields, leaves the current
                // numbers unchanged. Fields are parsed in order, so "9.x.2" sets MajorVersion to 9
                // and then int.Parse throws FormatException. Fields after the fourth are ignored.
                if (!string.IsNullOrEmpty(value))
                    {
                    string[] versionFields = value.Split ('.');
                    if (versionFields.Length >= 3)
                        {
                        MajorVersion = int.Parse (versionFields[0]);
                        MinorVersion = int.Parse (versionFields[1]);
                        BuildNumber  = int.Parse (versionFields[2]);
                        Revision     = versionFields.Length > 3 ? int.Parse (versionFields[3]) : 0;
                        }
                    }
                }
            }

        /// <summary>
        /// Software major version.
        /// </summary>
        public int MajorVersion { get; set; }

        /// <summary>
        /// Software minor version.
        /// </summary>
        public int MinorVersion { get; set; }

        /// <summary>
        /// Software build number.
        /// </summary>
        public int BuildNumber { get; set; }

        /// <summary>
        /// Software revision.
        /// </summary>
        public int Revision { get; set; }

        /// <summary>
        /// Software display name.
        /// </summary>
        public string SoftwareDisplayName { get; set; }

        #endregion

        #region |   Constructors   |

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        /// <param name="ftpFile">FTP file.</param>
        public WSD9UpdateInfo (WSD9FtpFile ftpFile)
            {
            // With a null ftpFile the names stay null and every version field stays 0.
            FtpFile = ftpFile;
            if (ftpFile != null)
                {
                // The bool result is not checked. A file name with fewer than three '_' parts
                // leaves the software and vendor names null.
                GetFileInfo (ftpFile.FileName);
                }
            }

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        /// <param name="fileName">File name.</param>
        public WSD9UpdateInfo(string fileName)
            {
            GetFileInfo(fileName);
            }

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        /// <param name="softwareName">Stores the software.</param>
        /// <param name="vendorName">Stores vendor name.</param>
        /// <param name="softwareVersion">Stores version.</param>
        /// <param name="softwareDisplayName">Stores display name.</param>
        public WSD9UpdateInfo (string softwareName, 
                               string vendorName,
                               string softwareVersion,
                               string softwareDisplayName)
            {
            this.FtpFile             = null;
            this.SoftwareName        = softwareName;
            // The vendor name is stored upper-case, as GetFileInfo does. A null vendorName throws
            // NullReferenceException.
            this.VendorName          = vendorName.ToUpper ();
            this.SoftwareVersion     = softwareVersion;
            this.SoftwareDisplayName = softwareDisplayName;
            }

        #endregion

        #region |   Methods   |

        /// <summary>
        /// Compares the web and local versions and determines if software is newer
        /// at web, so return true if this is true.
        /// </summary>
        /// <param name="webInfo">Web version information.</param>
        /// <param name="localInfo">Local version information.</param>
        /// <returns>Compare result.</returns>
        public static bool NeedUpdate(WSD9UpdateInfo webInfo, WSD9UpdateInfo localInfo)
            {
            // Only a strictly newer web version counts; an equal or older one returns false. Names
            // are not checked here, which is what IsThisOurSoftware is for.
            return Compare(webInfo, localInfo) == WSD9CompareEnum.Greater;
            }

        /// <summary>
        /// Is web info software same as ours? Simply returns boolean if match
        /// for Software Name and Vendor Name is determined.
        /// </summary>
        /// <param name="webInfo">Web version information.</param>
        /// <param name="localInfo">Local version information.</param>
        /// <returns>Are software names equal.</returns>
        public static bool IsThisOurSoftware(WSD9UpdateInfo webInfo, WSD9UpdateInfo localInfo)
            {
            bool result = false;
            // The comparison ignores case. A null name on webInfo throws, while a null name on
            // localInfo only makes Equals return false.
            if (webInfo.SoftwareName.Equals (localInfo.SoftwareName,
                                             StringComparison.CurrentCultureIgnoreCase) &&
                webInfo.VendorName.Equals (localInfo.VendorName,
                                           StringComparison.CurrentCultureIgnoreCase))
                {
                result = true;
                }

            return result;
            }

        /// <summary>
        /// Compares the versions.
        /// </summary>
        /// <param name="webInfo">Web version information.</param>
        /// <param name="localInfo">Local version information.</param>
        /// <returns>Equality result.</returns>
        public static WSD9CompareEnum 
            Compare (WSD9UpdateInfo webInfo, WSD9UpdateInfo localInfo)
            {
            WSD9CompareEnum bResult = WSD9CompareEnum.NotEqual;
            switch (Compare(webInfo.MajorVersion, localInfo.MajorVersion))
                {
                case WSD9CompareEnum.Equal:
                    switch (Compare(webInfo.MinorVersion, localInfo.MinorVersion))
                        {
                        case WSD9CompareEnum.Equal:
                            switch (Compare(webInfo.BuildNumber, localInfo.BuildNumber))
                                {
                                case WSD9CompareEnum.Equal:
                                    switch (Compare(webInfo.Revision, localInfo.Revision))
                                        {
                                        case WSD9CompareEnum.Equal:
                                            bResult = WSD9CompareEnum.Equal;
                                            break;
                                        case WSD9CompareEnum.Less:
                                            bResult = WSD9CompareEnum.Less;
                                            break;
                                        case WSD9CompareEnum.Greater:
                                            bResult = WSD9CompareEnum.Greater;
                                            break;
                                        case WSD9CompareEnum.NotEqual:
                                            bResult = WSD9CompareEnum.NotEqual;
                                            break;
                                        }
                                    break;
                                case WSD9CompareEnum.Less:
                                    bResult = WSD9CompareEnum.Less;
                                    break;
                                case WSD9CompareEnum.Greater:
                                    bResult = WSD9CompareEnum.Greater;
                                    break;
                                case WSD9CompareEnum.NotEqual:
                                    bResult = WSD9CompareEnum.NotEqual;
                                    break;
                                }
                            break;
                        case WSD9CompareEnum.Less:
                            bResult = WSD9CompareEnum.Less;
                            break;
                        case WSD9CompareEnum.Greater:
                            bResult = WSD9CompareEnum.Greater;
                            break;
                        case WSD9CompareEnum.NotEqual:
                            bResult = WSD9CompareEnum.NotEqual;
                            break;
                        }
                    break;
                case WSD9CompareEnum.Less:
                    bResult = WSD9CompareEnum.Less;
                    break;
                case WSD9CompareEnum.Greater:
                    bResult = WSD9CompareEnum.Greater;
                    break;
                case WSD9CompareEnum.NotEqual:
                    bResult = WSD9CompareEnum.NotEqual;
                    break;
                }

            return bResult;
            }

        /// <summary>
        /// Compares specified values.
        /// </summary>
        /// <param name="webVersionField">Web value.</param>
        /// <param name="localVersionField">Local value.</param>
        /// <returns>Equality result.</returns>
        public static WSD9CompareEnum 
            Compare (int webVersionField, int localVersionField)
            {
            WSD9CompareEnum result = WSD9CompareEnum.NotEqual;
            if (webVersionField > localVersionField)
                {
                result = WSD9CompareEnum.Greater;
                }
            else if (webVersionField < localVersionField)
                {
                result = WSD9CompareEnum.Less;
                }
            else
                {
                result = WSD9CompareEnum.Equal;
                }

            return result;
            }

        /// <summary>
        /// Gets the complete information about the file
        /// </summary>
        /// <param name="fileName">File name.</param>
        public bool GetFileInfo(string fileName)
            {
            bool result = false;
            // FileName is set even when the parse below fails. A null fileName throws at Split.
            FileName = fileName;
            // The expected form is Software_Vendor_Version with '-' between the version fields.
            // "App_acme_9-1-2" gives App, ACME and 9.1.2.0. Parts after the third are ignored.
            string[] strParts = fileName.Split(new char[] {'_'});
            if (strParts.Length >= 3)
                {
                SoftwareName = strParts[0];
                VendorName = strParts[1].ToUpper();
                // A trailing non-numeric extension is dropped from the third part, so "9-1-2.zip"
                // gives 9.1.2.0 and "9-1-2-0.zip" gives 9.1.2.0.
                string versionPart = strParts[2];
                int extensionDot = versionPart.LastIndexOf('.');
                int extensionNumber;
                if (extensionDot >= 0 &&
                    !int.TryParse(versionPart.Substring(extensionDot + 1), out extensionNumber))
                    {
                    versionPart = versionPart.Substring(0, extensionDot);
                    }
                SoftwareVersion = versionPart.Replace('-', '.');
                result = true;
                }

            return result;
            }

        /// <summary>
        /// Returns string representation of this object.
        /// </summary>
        /// <returns>String representation of this object.</returns>
        public override string ToString()
            {
            return string.Format("{0}, {1}, {2}", 
                SoftwareDisplayName,
                VendorName,
                SoftwareVersion);
            }
        #endregion
        }
    }
