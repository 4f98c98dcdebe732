// Stand-in for WMI (Windows Management Instrumentation), which this machine lacks.
// It answers only Win32_ComputerSystemProduct, whose UUID is this machine's /etc/machine-id read as a GUID.
using System.Collections.Generic;
using System.IO;

namespace System.Management
{
    public class ManagementClass : IDisposable
    {
        private readonly string path;

        public ManagementClass(string path)
        {
            this.path = path;
        }

        public List<ManagementObject> GetInstances()
        {
            if (path != "Win32_ComputerSystemProduct")
                throw new NotSupportedException("The WMI stand-in has no class " + path);

            var machineId = Guid.ParseExact(File.ReadAllText("/etc/machine-id").Trim(), "N");
            var product = new ManagementObject();
            product.Properties["UUID"] = new PropertyData { Value = machineId.ToString().ToUpperInvariant() };
            return new List<ManagementObject> { product };
        }

        public void Dispose() { }
    }

    public class ManagementObject
    {
        public Dictionary<string, PropertyData> Properties { get; } = new Dictionary<string, PropertyData>();
    }

    public class PropertyData
    {
        public object Value { get; set; }
    }
}
