/*
 * Derives a machine fingerprint from WMI data. The processor, baseboard and BIOS properties are
 * joined into one string, hashed with MD5 and written as lowercase hex. The same hardware reports
 * the same values and so yields the same id. ActivationManager sends this id to the server and
 * compares it offline against the saved record.
 */
#region NameSpaces

using System.Linq;
using System.Management;
using System.Security.Cryptography;
using System.Text;

#endregion

namespace Commons.Activation
{
    internal class HardwareIdentifier
    {
        #region Properties

        /// <summary>
        /// One MD5 instance, created by the static constructor, is shared by every Build call.
        /// </summary>
        private static readonly MD5 Md5;

        #endregion

        #region Constructors

        static HardwareIdentifier()
        {
            Md5 = MD5.Create();
        }

        #endregion

        #region Methods

        public static string Build()
        {
            string informations = GetCpuInformations() + GetMotherBoardInformations() + GetBiosInformations();
            // Each byte uses "x" without padding, so 0x0A gives "a" and 0xAB gives "ab", and the
            // id is 16 to 32 characters long. Changing this format changes every id, and saved ids
            // would no longer match.
            return Md5.ComputeHash(Encoding.UTF8.GetBytes(informations)).Aggregate(string.Empty, (current, b) => current + b.ToString("x"));
        }

        private static string GetCpuInformations()
        {
            string informations = string.Empty;
            using (ManagementClass managementClass = new ManagementClass("Win32_Processor"))
            {
                foreach (ManagementObject managementObject in managementClass.GetInstances())
                {
                    // Every processor is appended as ProcessorId/Manufacturer/Description; a null
                    // property becomes an empty segment.
                    informations += managementObject.Properties["ProcessorId"].Value?.ToString() + "/" + managementObject.Properties["Manufacturer"].Value?.ToString() + "/" + managementObject.Properties["Description"].Value?.ToString();
                }
            }

            return informations;
        }

        private static string GetMotherBoardInformations()
        {
            string informations = string.Empty;
            using (ManagementClass managementClass = new ManagementClass("Win32_BaseBoard"))
            {
                foreach (ManagementObject managementObject in managementClass.GetInstances())
                {
                    // Only the first baseboard counts: its result always contains at least "//",
                    // so every later instance is skipped.
                    if (informations != string.Empty) continue;
                    informations = managementObject.Properties["SerialNumber"].Value?.ToString() + "/" + managementObject.Properties["Manufacturer"].Value?.ToString() + "/" + managementObject.Properties["Product"].Value?.ToString();
                }
            }

            return informations;
        }

        private static string GetBiosInformations()
        {
            string informations = string.Empty;
            using (ManagementClass managementClass = new ManagementClass("Win32_BIOS"))
            {
                foreach (ManagementObject managementObject in managementClass.GetInstances())
                {
                    // Every BIOS instance is appended as SerialNumber/Manufacturer; a null value
                    // becomes an empty segment.
                    informations += managementObject.Properties["SerialNumber"].Value?.ToString() + "/" + managementObject.Properties["Manufacturer"].Value?.ToString();
                }
            }

            return informations;
        }

        #endregion
    }
}
