/*
 * Gathers registration details when constructed. It first looks for the machine-wide Windows
 * registered owner and organization under three registry view and path combinations. It then reads
 * company, email, first name and last name from a per-user key. Those four are stored through
 * properties whose setters also write them back to the same key, so reading them rewrites them.
 * When no machine-wide pair was found, owner and organization are built from the per-user values
 * or fall back to fixed placeholder texts.
 */
using System;
using System.Linq;

using Microsoft.Win32;

namespace TelsaVan
{
    public class WSD9Registry
    {
        #region Methods

        public WSD9Registry()
        {
            Initialize();
        }

        public bool Initialize()
        {
            // Becomes true as soon as any one of the four per-user values exists, whether or not
            // an owner was found.
            bool bRegExist = false;

            bool bOwnerExist = GetRegisteredOwnerFromRegistry();

            // Reads user defined info (overwrites them) from WSD9 registry if any
            RegistryKey key = Registry.CurrentUser.OpenSubKey(HkeyWinSD9Home);
            if (key != null)
            {
                // Reads company name
                if (key.GetValue(HkeyWinSD9RegisteredUserCompanyName) != null)
                {
                    // The value is trimmed before the setter writes it back, so surrounding spaces
                    // stored in the registry are removed there as well.
                    RegisteredUserCompanyName = key.GetValue(HkeyWinSD9RegisteredUserCompanyName).ToString().Trim();
                    bRegExist = true;
                }

                // Reads user Email
                if (key.GetValue(HkeyWinSD9RegisteredUserEmail) != null)
                {
                    RegisteredUserEmail = key.GetValue(HkeyWinSD9RegisteredUserEmail).ToString().Trim();
                    bRegExist = true;
                }

                // Reads user FirstName
                if (key.GetValue(HkeyWinSD9RegisteredUserFirstName) != null)
                {
                    RegisteredUserFirstName = key.GetValue(HkeyWinSD9RegisteredUserFirstName).ToString().Trim();
                    bRegExist = true;
                }

                // Reads user LastName
                if (key.GetValue(HkeyWinSD9RegisteredUserLastName) != null)
                {
                    RegisteredUserLastName = key.GetValue(HkeyWinSD9RegisteredUserLastName).ToString().Trim();
                    bRegExist = true;
                }
            }
            // The fallback runs only when no machine-wide pair was found. For example, first name
            // First and last name Last give the owner "First Last", while a missing name gives the
            // unknown-owner text. All four stay null when the per-user key is absent, which also
            // leads to both placeholders.
            if (!bOwnerExist)
            {
                if (!String.IsNullOrEmpty(RegisteredUserFirstName) && !String.IsNullOrEmpty(RegisteredUserLastName))
                {
                    WindowsRegisteredOwner = String.Format("{0} {1}", RegisteredUserFirstName, RegisteredUserLastName);
                }
                else
                {
                    WindowsRegisteredOwner = HkeyUnknownUserName;
                }

                if (!String.IsNullOrEmpty(RegisteredUserCompanyName))
                {
                    WindowsRegisteredOrganization = RegisteredUserCompanyName;
                }
                else
                {
                    WindowsRegisteredOrganization = HkeyUnknownOrganizationName;
                }
            }
            return bRegExist;
        }

        /// <summary>
        /// Tries the 32-bit view of the CurrentVersion path, then the 32-bit and 64-bit views of
        /// the Windows NT path, stopping at the first that yields both owner and organization.
        /// </summary>
        private bool GetRegisteredOwnerFromRegistry()
        {
            bool bOwner = false;

            // Reads the registered owner from registry
            // Not available using API
            bOwner = GetRegisteredOwnerInfo(RegistryView.Registry32, HkeyWindowsOwnerHomeXP);

            if (!bOwner)
            {
                bOwner = GetRegisteredOwnerInfo(RegistryView.Registry32, HkeyWindowsOwnerHome);

                if (!bOwner)
                {
                    bOwner = GetRegisteredOwnerInfo(RegistryView.Registry64, HkeyWindowsOwnerHome);
                }
            }

            return bOwner;
        }

        /// <summary>
        /// Succeeds only when both values exist. An owner found without an organization is still
        /// stored in WindowsRegisteredOwner, though the call returns false. Any exception ends in
        /// false, including the one raised when the subkey cannot be opened and key is null.
        /// </summary>
        private bool GetRegisteredOwnerInfo(RegistryView registryView, string subKey)
        {
            bool bOwner = false;

            try
            {
                using (RegistryKey hkey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, registryView))
                {
                    using (RegistryKey key = hkey.OpenSubKey(subKey))
                    {
                        var o = key.GetValue(HkeyRegisteredOwner);
                        if (o != null)
                        {
                            WindowsRegisteredOwner = o.ToString();

                            o = key.GetValue(HkeyRegisteredOrganization);

                            if (o != null)
                            {
                                WindowsRegisteredOrganization = o.ToString();
                                bOwner = true;
                            }
                        }
                    }
                }
            }
            catch
            {
                return false;
            }

            return bOwner;
        }

        /// <summary>
        /// Opens the subkey under HKEY_CURRENT_USER for writing, or creates it when missing, then
        /// sets the value. Error is reset on each call and holds the exception from a failed
        /// attempt, which returns false. The key handle is closed on both paths.
        /// </summary>
        public bool WriteRegistryValue(string homeKey, string valueKey, Object value)
        {
            RegistryKey hKey = null;
            bool bRegFileSearched = false;

            Error = null;
            try
            {
                hKey = Registry.CurrentUser.OpenSubKey(homeKey, true);
                if (hKey != null)
                {
                    hKey.SetValue(valueKey, value);
                    bRegFileSearched = true;
                }
                else
                {
                    // Key does not exist
                    hKey = Registry.CurrentUser.CreateSubKey(homeKey);
                    if (hKey != null)
                    {
                        hKey.SetValue(valueKey, value);
                        bRegFileSearched = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Error = ex;
                bRegFileSearched = false;
            }

            if (hKey != null)
            {
                hKey.Close();
            }
            return bRegFileSearched;
        }
        #endregion

        #region Constants

        private const string HkeyWindowsOwnerHomeXP = @"Software\Microsoft\Windows\CurrentVersion";
        private const string HkeyWindowsOwnerHome = @"Software\Microsoft\Windows NT\CurrentVersion";
        private const string HkeyWindowsOwnerHomeX64 = @"Software\Wow6432Node\Microsoft\Windows NT\CurrentVersion";
        private const string HkeyRegisteredOwner = "RegisteredOwner";
        private const string HkeyRegisteredOrganization = "RegisteredOrganization";

        private const string HkeyWinSD9Home = @"Software\ScrewDRIVER9\Registration";
        private const string HkeyWinSD9RegisteredUserCompanyName = "CompanyName";
        private const string HkeyWinSD9RegisteredUserEmail = "Email";
        private const string HkeyWinSD9RegisteredUserFirstName = "FirstName";
        private const string HkeyWinSD9RegisteredUserLastName = "LastName";

        private const string HkeyUnknownUserName = "Unknown owner";
        private const string HkeyUnknownOrganizationName = "Unknown organization";
        #endregion

        #region Properties

        /// <summary>
        /// Null after a successful WriteRegistryValue; otherwise it holds only the latest failure.
        /// </summary>
        public Exception Error { get; private set; }

        /// <summary>
        /// Set from the machine-wide values or, failing that, by the fallback in Initialize.
        /// </summary>
        public string WindowsRegisteredOwner { get; private set; }

        public string WindowsRegisteredOrganization { get; private set; }

        private string _registeredUserEmail;
        public string RegisteredUserEmail
        {
            get { return _registeredUserEmail; }
            set
            {
                // The field is updated even when the write fails; the outcome shows only through
                // Error.
                WriteRegistryValue(HkeyWinSD9Home, HkeyWinSD9RegisteredUserEmail, value);
                _registeredUserEmail = value;
            }
        }

        private string _registeredUserCompanyName;
        public string RegisteredUserCompanyName
        {
            get { return _registeredUserCompanyName; }
            set
            {
                WriteRegistryValue(HkeyWinSD9Home, HkeyWinSD9RegisteredUserCompanyName, value);
                _registeredUserCompanyName = value;
            }
        }

        private string _registeredUserLastName;
        public string RegisteredUserLastName
        {
            get
            {
                return _registeredUserLastName;
            }
            set
            {
                WriteRegistryValue(HkeyWinSD9Home, HkeyWinSD9RegisteredUserLastName, value);
                _registeredUserLastName = value;
            }
        }

        private string _registeredUserFirstName;
        public string RegisteredUserFirstName
        {
            get
            {
                return _registeredUserFirstName;
            }
            set
            {
                WriteRegistryValue(HkeyWinSD9Home, HkeyWinSD9RegisteredUserFirstName, value);
                _registeredUserFirstName = value;
            }
        }
        #endregion


    }
}
