// Stands in for System.Management (WMI): reads on Linux the facts that the WMI hardware classes
// Win32_Processor, Win32_BaseBoard and Win32_BIOS give on Windows.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace System.Management
{
    /// <summary>
    /// Builds, on Linux, the property sets of three WMI hardware classes. Instances picks the class
    /// by name. The board and BIOS each give one instance from files under /sys/class/dmi/id, with
    /// null for a file that is unreadable or blank. The processor class gives one instance per
    /// physical id parsed from /proc/cpuinfo, with ProcessorId rebuilt from the CPUID fields on x86
    /// or from the Main ID Register fields on ARM. Each instance carries only two or three
    /// properties, where the Windows WMI classes carry many more, so reading any other property
    /// name throws ManagementException.
    /// </summary>
    internal static class LinuxHardware
    {
        private const string DmiFolder = "/sys/class/dmi/id";

        // CPUID leaf 1 EDX feature bits, in bit order, under their /proc/cpuinfo flag names.
        private static readonly string[] EdxFlags =
        {
            "fpu", "vme", "de", "pse", "tsc", "msr", "pae", "mce", "cx8", "apic", null, "sep", "mtrr", "pge", "mca", "cmov",
            "pat", "pse36", "pn", "clflush", null, "dts", "acpi", "mmx", "fxsr", "sse", "sse2", "ss", "ht", "tm", "ia64", "pbe"
        };

        internal static IEnumerable<IDictionary<string, object>> Instances(string className)
        {
            switch (className)
            {
                case "Win32_Processor":
                    return Processors();
                case "Win32_BaseBoard":
                    return new[] { Values("SerialNumber", Dmi("board_serial"), "Manufacturer", Dmi("board_vendor"), "Product", Dmi("board_name")) };
                case "Win32_BIOS":
                    return new[] { Values("SerialNumber", Dmi("product_serial"), "Manufacturer", Dmi("bios_vendor")) };
                default:
                    throw new ManagementException("Invalid class: " + className);
            }
        }

        private static IDictionary<string, object> Values(params object[] namesAndValues)
        {
            var values = new Dictionary<string, object>();
            for (int i = 0; i < namesAndValues.Length; i += 2) values[(string) namesAndValues[i]] = namesAndValues[i + 1];
            return values;
        }

        /// <summary>An SMBIOS string, or null when absent, unreadable (serials are root-only) or blank.</summary>
        private static string Dmi(string name)
        {
            try
            {
                string value = File.ReadAllText(Path.Combine(DmiFolder, name)).Trim();
                return value.Length == 0 ? null : value;
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                return null;
            }
        }

        /// <summary>One instance per physical processor (socket), from its first logical CPU in /proc/cpuinfo.</summary>
        private static IEnumerable<IDictionary<string, object>> Processors()
        {
            var sockets = new Dictionary<string, Dictionary<string, string>>();
            var cpu = new Dictionary<string, string>();
            foreach (string line in File.ReadAllLines("/proc/cpuinfo").Concat(new[] { "" }))
            {
                int colon = line.IndexOf(':');
                if (colon > 0)
                {
                    cpu[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
                    continue;
                }
                if (cpu.Count == 0) continue;
                string socket = cpu.TryGetValue("physical id", out string id) ? id : "0";
                if (!sockets.ContainsKey(socket) && (cpu.ContainsKey("vendor_id") || cpu.ContainsKey("CPU implementer"))) sockets[socket] = cpu;
                cpu = new Dictionary<string, string>();
            }
            return sockets.Values.Select(c => c.ContainsKey("vendor_id") ? X86Processor(c) : ArmProcessor(c)).ToList();
        }

        private static IDictionary<string, object> X86Processor(Dictionary<string, string> cpu)
        {
            int family = Number(cpu, "cpu family"), model = Number(cpu, "model"), stepping = Number(cpu, "stepping");
            // CPUID leaf 1 EAX: stepping, model and family, with the extended model/family above 15.
            int eax = stepping | (model & 0xF) << 4 | (Math.Min(family, 15) & 0xF) << 8
                      | (family >= 6 ? (model >> 4) << 16 : 0) | (family > 15 ? (family - 15) << 20 : 0);
            var flags = new HashSet<string>((cpu.TryGetValue("flags", out string f) ? f : "").Split(' '));
            uint edx = 0;
            for (int bit = 0; bit < EdxFlags.Length; bit++)
                if (EdxFlags[bit] != null && flags.Contains(EdxFlags[bit])) edx |= 1u << bit;
            string vendor = cpu["vendor_id"];
            string architecture = vendor == "GenuineIntel" ? "Intel64" : vendor == "AuthenticAMD" ? "AMD64" : "x64";
            return Values("ProcessorId", edx.ToString("X8") + eax.ToString("X8"), "Manufacturer", vendor,
                "Description", $"{architecture} Family {family} Model {model} Stepping {stepping}");
        }

        private static IDictionary<string, object> ArmProcessor(Dictionary<string, string> cpu)
        {
            // The Main ID Register value that the cpuinfo fields are cut from.
            long midr = (long) Number(cpu, "CPU implementer") << 24 | Number(cpu, "CPU variant") << 20
                        | (Number(cpu, "CPU architecture") & 0xF) << 16 | Number(cpu, "CPU part") << 4 | Number(cpu, "CPU revision");
            return Values("ProcessorId", midr.ToString("X16"), "Manufacturer", cpu["CPU implementer"],
                "Description", $"ARMv{Number(cpu, "CPU architecture")} Part 0x{Number(cpu, "CPU part"):x3} Revision {Number(cpu, "CPU revision")}");
        }

        /// <summary>A decimal or 0x-hexadecimal cpuinfo number; 0 when absent.</summary>
        private static int Number(Dictionary<string, string> cpu, string key)
        {
            if (!cpu.TryGetValue(key, out string text)) return 0;
            return text.StartsWith("0x", StringComparison.OrdinalIgnoreCase)
                ? int.Parse(text.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture)
                : int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int n) ? n : 0;
        }
    }
}
