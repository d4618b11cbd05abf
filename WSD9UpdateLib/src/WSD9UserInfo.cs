using System;
using System.Linq;
using System.Text;

namespace WSD9UpdateLib
    {
    /// <summary>
    /// This class holds information about user that is used by update process.
    /// </summary>
    public class WSD9UserInfo
        {
        #region |   Enumerators   |

        /// <summary>
        /// Indexes to User info.
        /// </summary>
        public enum UserInfoIndexEnum
            {
            /// <summary>User first name id.</summary>
            FirstNameId,
            /// <summary>User last name id.</summary>
            LastNameId,
            /// <summary>Email address id.</summary>
            EmailAddressId,
            /// <summary>Company name id.</summary>
            CompanyNameId,
            /// <summary>HWInfo id.</summary>
            HWInfoId,
            /// <summary>Software name id.</summary>
            SoftwareNameId,
            /// <summary>Software version id.</summary>
            SoftwareVersionId,
            /// <summary>Vendor name id.</summary>
            VendorNameId
            }

        #endregion |   Enumerators   |

        #region |   Constants   |

        /// <summary>
        /// Default encryption key.
        /// </summary>
        private const string constDefaultEncryptionKey = @"ENCRYPTION_KEY_PLACEHOLDER";

        #endregion |    Constants    |

        #region |   Properties   |

        /// <summary>
        /// Stores the name of user.
        /// </summary>
        public string FirstName { get; set; }

        /// <summary>
        /// Stores the last name of the user.
        /// </summary>
        public string LastName { get; set; }

        /// <summary>
        /// Stores the user's company name.
        /// </summary>
        public string CompanyName {get; set;}

        /// <summary>
        /// Stores the user's email address.
        /// </summary>
        public string EmailAddress { get; set; }

        /// <summary>
        /// Stores the user's HW info.
        /// </summary>
        public string HWInfo { get; set; }

        /// <summary>
        /// Stores the software vendor's name.
        /// </summary>
        public string VendorName { get; set; }

        /// <summary>
        /// Stores the software name.
        /// </summary>
        public string SoftwareName { get; set; }

        /// <summary>
        /// Stores the current version of the software.
        /// </summary>
        public string SoftwareVersion { get; set; }
        
        #endregion |   Properties   |

        #region |   Constructors   |

        /// <summary>
        /// Initializes a WSD9 user info object.
        /// </summary>
        public WSD9UserInfo ()
            {
            // Clear sets every field to an empty string, so ToString never writes null fields
            // unless a constructor argument is null.
            Clear();
            }

        /// <summary>
        /// Initializes a WSD9 user info object created from encrypted string representation
        /// of itself. This approach is used when updating automatically.
        /// </summary>
        /// <param name="userInfo">Encrypted string representation of itself.</param>
        public WSD9UserInfo (string userInfo)
            {
            Clear();
            // If decryption yields nothing, or fewer than eight fields, the object stays cleared
            // and no exception is raised.
            string decryptedText = Decrypt(userInfo);
            if (!string.IsNullOrEmpty(decryptedText))
                {
                string[] userInfoParts = decryptedText.Split('|');
                // The field order must match ToString. A value that contains '|' shifts every
                // later field, and fields after the eighth are ignored.
                if (userInfoParts.Length >= 8)
                    {
                    FirstName = userInfoParts[0];
                    LastName = userInfoParts[1];
                    EmailAddress = userInfoParts[2];
                    // The company name is upper-cased only when read back. A round trip through
                    // ToString(true) therefore changes its case, while the vendor name keeps its
                    // case.
                    CompanyName = userInfoParts[3].ToUpper();
                    HWInfo = userInfoParts[4];
                    SoftwareName = userInfoParts[5];
                    SoftwareVersion = userInfoParts[6];
                    VendorName = userInfoParts[7];
                    }
                }
            }

        /// <summary>
        /// Initializes a WSD9 user info object.
        /// </summary>
        /// <param name="firstName"></param>
        /// <param name="lastName"></param>
        /// <param name="companyName"></param>
        /// <param name="hwInfo"></param>
        public WSD9UserInfo(string firstName,
            string lastName,
            string companyName,
            string hwInfo)
            {
            // The email, software name, version and vendor stay empty from Clear.
            Clear ();
            FirstName  = firstName;
            LastName   = lastName;
            CompanyName = companyName;
            HWInfo      = hwInfo;
            }

        /// <summary>
        /// Initializes a WSD9 user info object.
        /// </summary>
        public WSD9UserInfo (string firstName, 
                             string lastName,
                             string companyName, 
                             string hwInfo, 
                             string emailAddress,
                             string softwareVersion)
            {
            Clear();
            FirstName = firstName;
            LastName = lastName;
            CompanyName = companyName;
            HWInfo = hwInfo;
            EmailAddress = emailAddress;
            SoftwareVersion = softwareVersion;
            }

        #endregion

        #region |   Methods   |

        /// <summary>
        /// Encrypts the given text using default encryption key.
        /// </summary>
        /// <param name="text">String text to encrypt.</param>
        public string Encrypt (string text)
            {
            // Encrypt and Decrypt must use the same provider and key. Changing either one makes
            // strings stored earlier unreadable.
            TelsaVan.lsEncryption.Symmetric symmetric = 
                new TelsaVan.lsEncryption.Symmetric(TelsaVan.lsEncryption.Symmetric.Provider.Rijndael);
            TelsaVan.lsEncryption.Data data = new TelsaVan.lsEncryption.Data(text);
            TelsaVan.lsEncryption.Data key = new TelsaVan.lsEncryption.Data(constDefaultEncryptionKey);
            TelsaVan.lsEncryption.Data encryptedData = symmetric.Encrypt(data, key);
            // The output is hex text, which is the form Decrypt expects as input.
            return encryptedData.ToHex();
            }

        /// <summary>
        /// Decrypts the given text using default encryption key.
        /// </summary>
        /// <param name="encryptedHexText">String text to decrypt (hex representation of 
        /// data that will be decrypted).</param>
        public string Decrypt(string encryptedHexText)
            {
            TelsaVan.lsEncryption.Symmetric symmetric =
                new TelsaVan.lsEncryption.Symmetric(TelsaVan.lsEncryption.Symmetric.Provider.Rijndael);
            TelsaVan.lsEncryption.Data hexData = new TelsaVan.lsEncryption.Data();
            hexData.Hex = encryptedHexText;
            TelsaVan.lsEncryption.Data key = new TelsaVan.lsEncryption.Data(constDefaultEncryptionKey);
            TelsaVan.lsEncryption.Data originalData = symmetric.Decrypt(hexData, key);
            // A null result is turned into an empty string, which the string constructor treats as
            // no data.
            if (originalData == null)
                return string.Empty;
            return originalData.ToString();
            }

        /// <summary>
        /// Returns string representation of this object.
        /// </summary>
        /// <returns>String representation of this object.</returns>
        public override string ToString()
            {
            // The eight fields are joined by seven '|' separators, and empty fields are still
            // written, for example "Ann||||...". The order must match the string constructor.
            StringBuilder sb = new StringBuilder(FirstName);
            sb.AppendFormat ("|{0}", LastName);
            sb.AppendFormat ("|{0}", EmailAddress);
            sb.AppendFormat ("|{0}", CompanyName);
            sb.AppendFormat ("|{0}", HWInfo);
            sb.AppendFormat ("|{0}", SoftwareName);
            sb.AppendFormat ("|{0}", SoftwareVersion);
            sb.AppendFormat ("|{0}", VendorName);
            return sb.ToString();
            }

        /// <summary>
        /// Returns encrypted string representation of this object.
        /// </summary>
        /// <param name="encrypted">Not evaluated; the encrypted version is always returned.</param>
        /// <returns>Encrypted string representation of this object.</returns>
        public string ToString(bool encrypted)
            {
            // Passing this result to the string constructor restores all eight fields, with the
            // company name upper-cased.
            return Encrypt(ToString());
            }

        /// <summary>
        /// Clears the object.
        /// </summary>
        public void Clear()
            {
            // Fields are set to empty rather than null, so ToString and string comparisons never
            // meet a null.
            FirstName = string.Empty;
            LastName = string.Empty;
            EmailAddress = string.Empty;
            CompanyName = string.Empty;
            HWInfo = string.Empty;

            SoftwareName = string.Empty;
            SoftwareVersion = string.Empty;
            VendorName = string.Empty;
            }
        
        #endregion
        }
    }
