/*
 * Collects hardware and operating system identifiers through WMI queries and caches them in static
 * properties. Initialize runs the queries on its first call, and later calls return at once. Each
 * property holds the first readable value of one WMI class property, with everything but letters
 * and digits removed, or an empty string. MotherboardInfo joins three of those values for display.
 */
using System;
using System.Management;
using System.Text;

namespace WSD9UpdateLib
{
    public static class WSD9SystemInfo
    {
        /// <summary>
        /// GetPCInfo clears this at the start of each call, so after the queries it reflects only
        /// the operating system query.
        /// </summary>
        public static Exception Error { get; set; }
        public static string ProcessorID { get; private set; }

        public static string MotherboardProductName { get; private set; }
        public static string MotherboardVendor { get; private set; }
        public static string MotherboardSerialNumber { get; private set; }
        /// <summary>
        /// Joins serial, product and vendor with underscores, e.g. "S1_P2_V3". Empty or not yet
        /// collected parts still leave their underscores, giving "__" when all three are missing.
        /// </summary>
        public static string MotherboardInfo
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendFormat("{0}", MotherboardSerialNumber);
                sb.AppendFormat("_{0}", MotherboardProductName);
                sb.AppendFormat("_{0}", MotherboardVendor);
                return sb.ToString();
            }
        }
        public static string HardDiskSignature { get; private set; }
        public static string VideoCardName { get; private set; }
        public static string HardDiskSerialNumber { get; private set; }
        public static string BIOSVersionNumber { get; private set; }
        public static string OPSYSSerialNumber { get; private set; }
        public static bool IsInitialized { get; private set; }
        /// <summary>
        /// WMI class names and the property read from each; GetPCInfo builds a "Select * from"
        /// query from the class name.
        /// </summary>
        private const String HkeyTableProcessor = "Win32_Processor";
        private const String HkeyTableBaseBoard = "Win32_BaseBoard";
        private const String HkeyTableDiskDrive = "Win32_DiskDrive";
        private const String HkeyTableVideoController = "Win32_VideoController";
        private const String HkeyTablePhysicalMedia = "Win32_PhysicalMedia";
        private const String HkeyTableBIOS = "Win32_BIOS";
        private const String HkeyTableOperatingSystem = "Win32_OperatingSystem";
        private const String HkeyMethodProcessorId = "ProcessorId";
        private const String HkeyMethodProduct = "Product";
        private const String HkeyMethodManufacturer = "Manufacturer";
        private const String HkeyMethodSignature = "Signature";
        private const String HkeyMethodCaption = "Caption";
        private const String HkeyMethodVersion = "Version";
        private const String HkeyMethodSerialNumber = "SerialNumber";

        /// <summary>
        /// Collects the hardware info of the system.
        /// </summary>
        /// <returns>
        /// 	Always <c>true</c>.
        /// </returns>
        public static bool Initialize()
        {
            // The flag is set even when every value came back empty, so a failed read is not
            // retried on later calls.
            if (!IsInitialized)
            {
                ProcessorID = GetPCInfo(HkeyTableProcessor, HkeyMethodProcessorId);
                MotherboardProductName = GetPCInfo(HkeyTableBaseBoard, HkeyMethodProduct);
                MotherboardVendor = GetPCInfo(HkeyTableBaseBoard, HkeyMethodManufacturer);
                MotherboardSerialNumber = GetPCInfo(HkeyTableBaseBoard, HkeyMethodSerialNumber);
                HardDiskSignature = GetPCInfo(HkeyTableDiskDrive, HkeyMethodSignature);
                VideoCardName = GetPCInfo(HkeyTableVideoController, HkeyMethodCaption);
                HardDiskSerialNumber = GetPCInfo(HkeyTablePhysicalMedia, HkeyMethodSerialNumber);
                BIOSVersionNumber = GetPCInfo(HkeyTableBIOS, HkeyMethodVersion);
                OPSYSSerialNumber = GetPCInfo(HkeyTableOperatingSystem, HkeyMethodSerialNumber);
            }

            bool isSuccess = true;
            IsInitialized = true;
            return isSuccess;
        }

        /// <summary>
        /// Gets the PC info.
        /// </summary>
        /// <param name="tableName">Name of the table.</param>
        /// <param name="methodName">Name of the method.</param>
        /// <returns></returns>
        private static string GetPCInfo(string tableName, string methodName)
        {
            String diskid = String.Empty;
            // Exceptions from running or enumerating the query are not caught here; only the read
            // of each object's property is guarded.
            ManagementObjectSearcher mos = new ManagementObjectSearcher("Select * from " + tableName);
            ManagementObjectCollection moc = mos.Get();
            Error = null;
            foreach (ManagementObject mo in moc)
            {
                try
                {
                    // A missing or null property throws, the exception is recorded, and the next
                    // object is tried. The first object that reads cleanly ends the loop, so with
                    // several disks or video cards only one is reported.
                    diskid = mo[methodName].ToString();
                    diskid = RemoveWhiteSpaces(diskid);
                    break;
                }
                catch (Exception ex)
                {
                    Error = ex;
                    diskid = String.Empty;
                }
            }

            return diskid;
        }

        /// <summary>
        /// Removes all characters other than letters A-Z and digits from a text.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <returns></returns>
        private static string RemoveWhiteSpaces(string text)
        {
            // Walks backward so that removing a character does not shift the ones still to be
            // checked. ToUpper is used only for the test, so case is kept: "ab-12 X" becomes
            // "ab12X". Letters outside A to Z, such as accented ones, are removed too.
            for (int i = text.Length - 1; i >= 0; i--)
            {
                char ch = char.ToUpper(text[i]);
                if (ch >= 'A' && ch <= 'Z' || ch >= '0' && ch <= '9')
                {
                    // keep letters and digits
                }
                else
                {
                    text = text.Remove(i, 1);
                }
            }
            return text;
        }
    }
}
