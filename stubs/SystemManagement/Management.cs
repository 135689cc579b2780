// Stands in for System.Management (WMI), whose Mono build throws NotImplementedException: the
// members 010 HardwareIdentifier calls. A ManagementClass of Win32_Processor, Win32_BaseBoard or
// Win32_BIOS returns instances whose properties are read on Linux from /proc/cpuinfo and the
// SMBIOS values under /sys/class/dmi/id (a value the system does not expose is null).
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace System.Management
{
    public class PropertyData
    {
        internal PropertyData(string name, object value) { Name = name; Value = value; }

        public string Name { get; }
        public object Value { get; }
    }

    public class PropertyDataCollection : IEnumerable
    {
        private readonly Dictionary<string, PropertyData> properties = new Dictionary<string, PropertyData>(StringComparer.OrdinalIgnoreCase);

        internal PropertyDataCollection(IDictionary<string, object> values)
        {
            foreach (var pair in values) properties[pair.Key] = new PropertyData(pair.Key, pair.Value);
        }

        public PropertyData this[string propertyName] =>
            properties.TryGetValue(propertyName, out PropertyData data) ? data : throw new ManagementException("Not found: " + propertyName);

        public IEnumerator GetEnumerator() => properties.Values.GetEnumerator();
    }

    public class ManagementException : SystemException
    {
        public ManagementException(string message) : base(message) { }
    }

    public class ManagementBaseObject : Component
    {
        internal ManagementBaseObject(IDictionary<string, object> values) { Properties = new PropertyDataCollection(values); }

        public PropertyDataCollection Properties { get; }
    }

    public class ManagementObject : ManagementBaseObject
    {
        internal ManagementObject(IDictionary<string, object> values) : base(values) { }
    }

    public class ManagementObjectCollection : IEnumerable, IDisposable
    {
        private readonly List<ManagementObject> objects;

        internal ManagementObjectCollection(List<ManagementObject> objects) { this.objects = objects; }

        public int Count => objects.Count;

        public IEnumerator GetEnumerator() => objects.GetEnumerator();

        public void Dispose() { }
    }

    /// <summary>A WMI class, named by its path (only the hardware classes read here are known).</summary>
    public class ManagementClass : ManagementObject
    {
        private readonly string className;

        public ManagementClass(string path) : base(new Dictionary<string, object> { { "__CLASS", path } }) { className = path; }

        public ManagementObjectCollection GetInstances()
        {
            var instances = new List<ManagementObject>();
            foreach (IDictionary<string, object> values in LinuxHardware.Instances(className))
                instances.Add(new ManagementObject(values));
            return new ManagementObjectCollection(instances);
        }
    }
}
