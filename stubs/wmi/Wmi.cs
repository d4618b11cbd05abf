// Stands in for WMI (System.Management's ManagementObjectSearcher), which Mono does not implement: only what
// WSD9UpdateLib calls. "Select * from Win32_..." is answered from this machine for the tables and properties
// WSD9SystemInfo asks: Win32_Processor ProcessorId (/proc/cpuinfo, or the ARM MIDR), Win32_BaseBoard and Win32_BIOS
// (/sys/class/dmi/id), Win32_DiskDrive Signature (a disk's MBR) and Win32_PhysicalMedia SerialNumber (/sys/block),
// Win32_VideoController Caption (PCI display devices, named from pci.ids), Win32_OperatingSystem SerialNumber
// (/etc/machine-id). A value the machine does not give is null, as WMI gives it.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace System.Management
{
    public class ManagementObjectSearcher
    {
        private readonly string mTable;

        public ManagementObjectSearcher(string queryString)
        {
            mTable = queryString.Substring(queryString.IndexOf(" from ", StringComparison.OrdinalIgnoreCase) + 6).Trim();
        }

        public ManagementObjectCollection Get()
        {
            var list = new List<ManagementObject>();
            switch (mTable.ToLowerInvariant())
            {
                case "win32_processor": list.Add(new ManagementObject("ProcessorId", ProcessorId())); break;
                case "win32_baseboard":
                    list.Add(new ManagementObject("Product", Read("/sys/class/dmi/id/board_name"), "Manufacturer", Read("/sys/class/dmi/id/board_vendor"),
                        "SerialNumber", Read("/sys/class/dmi/id/board_serial")));
                    break;
                case "win32_diskdrive": list.AddRange(Disks().Select(d => new ManagementObject("Signature", Signature(d)))); break;
                case "win32_physicalmedia":
                    list.AddRange(Disks().Select(d => new ManagementObject("SerialNumber", Read(d + "/device/serial") ?? Read(d + "/serial"))));
                    break;
                case "win32_videocontroller":
                    foreach (string d in Directory.Exists("/sys/bus/pci/devices") ? Directory.GetDirectories("/sys/bus/pci/devices") : new string[0])
                        if ((Read(d + "/class") ?? "").StartsWith("0x03"))
                            list.Add(new ManagementObject("Caption", PciName(Read(d + "/vendor").Substring(2), Read(d + "/device").Substring(2))));
                    break;
                case "win32_bios": list.Add(new ManagementObject("Version", Read("/sys/class/dmi/id/bios_version"))); break;
                case "win32_operatingsystem": list.Add(new ManagementObject("SerialNumber", Read("/etc/machine-id"))); break;
            }
            return new ManagementObjectCollection(list);
        }

        /// <summary>A file's text, trimmed; null when it is missing, unreadable or empty.</summary>
        private static string Read(string path)
        {
            try
            {
                string text = File.ReadAllText(path).Trim();
                return text.Length > 0 ? text : null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static readonly string[] X86EdxFlags = { "fpu", "vme", "de", "pse", "tsc", "msr", "pae", "mce", "cx8", "apic", "", "sep", "mtrr", "pge", "mca",
            "cmov", "pat", "pse36", "pn", "clflush", "", "dts", "acpi", "mmx", "fxsr", "sse", "sse2", "ss", "ht", "tm", "ia64", "pbe" };

        /// <summary>x86: CPUID 1's EDX (from the flags) and EAX (family, model, stepping) in hex, as WMI gives; ARM: the MIDR.</summary>
        private static string ProcessorId()
        {
            string midr = Read("/sys/devices/system/cpu/cpu0/regs/identification/midr_el1");
            if (midr != null) return Convert.ToUInt64(midr, 16).ToString("X16");
            var cpu = new Dictionary<string, string>();
            foreach (string line in (Read("/proc/cpuinfo") ?? "").Split('\n').TakeWhile(l => l.Trim().Length > 0).Where(l => l.Contains(':')))
                cpu[line.Substring(0, line.IndexOf(':')).Trim()] = line.Substring(line.IndexOf(':') + 1).Trim();
            if (!cpu.ContainsKey("cpu family") || !cpu.ContainsKey("model") || !cpu.ContainsKey("stepping") || !cpu.ContainsKey("flags")) return null;
            int family = int.Parse(cpu["cpu family"]), model = int.Parse(cpu["model"]);
            uint eax = (uint)(int.Parse(cpu["stepping"]) | (model & 0xF) << 4 | Math.Min(family, 0xF) << 8 | (model >> 4) << 16 | Math.Max(family - 0xF, 0) << 20);
            string[] flags = cpu["flags"].Split(' ');
            uint edx = 0;
            for (int bit = 0; bit < 32; bit++)
                if (flags.Contains(X86EdxFlags[bit])) edx |= 1u << bit;
            return edx.ToString("X8") + eax.ToString("X8");
        }

        /// <summary>The disks (block devices on a bus) under /sys/block.</summary>
        private static IEnumerable<string> Disks()
        {
            return Directory.GetDirectories("/sys/block").Where(d => Directory.Exists(d + "/device")).OrderBy(d => d);
        }

        /// <summary>The disk signature of an MBR disk; null for a GPT disk or one that cannot be read.</summary>
        private static object Signature(string disk)
        {
            try
            {
                var sector = new byte[512];
                using (var f = File.OpenRead("/dev/" + Path.GetFileName(disk)))
                    if (f.Read(sector, 0, 512) < 512) return null;
                if (sector[510] != 0x55 || sector[511] != 0xAA || sector[450] == 0xEE) return null;
                return BitConverter.ToUInt32(sector, 440);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>"vendor device" as pci.ids names them; null when pci.ids is absent or does not know them.</summary>
        private static string PciName(string vendor, string device)
        {
            string ids = new[] { "/usr/share/misc/pci.ids", "/usr/share/hwdata/pci.ids" }.FirstOrDefault(File.Exists);
            if (ids == null) return null;
            string vendorName = null;
            foreach (string line in File.ReadLines(ids))
            {
                if (vendorName == null && line.StartsWith(vendor + "  ")) vendorName = line.Substring(6);
                else if (vendorName != null && !line.StartsWith("\t")) return null;
                else if (vendorName != null && line.StartsWith("\t" + device + "  ")) return vendorName + " " + line.Substring(7);
            }
            return null;
        }
    }

    public class ManagementObjectCollection : IEnumerable
    {
        private readonly List<ManagementObject> mObjects;

        internal ManagementObjectCollection(List<ManagementObject> objects)
        {
            mObjects = objects;
        }

        public IEnumerator GetEnumerator()
        {
            return mObjects.GetEnumerator();
        }
    }

    public class ManagementObject
    {
        private readonly Dictionary<string, object> mProperties = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        internal ManagementObject(params object[] namesAndValues)
        {
            for (int i = 0; i < namesAndValues.Length; i += 2)
                mProperties[(string)namesAndValues[i]] = namesAndValues[i + 1];
        }

        /// <summary>A property's value; null when the machine did not give it.</summary>
        public object this[string propertyName]
        {
            get
            {
                object value;
                mProperties.TryGetValue(propertyName, out value);
                return value;
            }
        }
    }
}
