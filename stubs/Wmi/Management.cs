// Stand-in for System.Management (WMI) as DB.fun.read_imei uses it: "SELECT * FROM Win32_DiskDrive" answered with
// this machine's disks from Linux's /sys/block (InterfaceType, Model, SerialNumber, PNPDeviceID).
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace System.Management
{
    public class ManagementBaseObject
    {
        private readonly Dictionary<string, object> properties = new Dictionary<string, object>();
        internal ManagementBaseObject(Dictionary<string, object> properties) { this.properties = properties; }
        public object this[string propertyName] => properties.TryGetValue(propertyName, out object v) ? v : null;
    }

    public class ManagementObject : ManagementBaseObject
    {
        internal ManagementObject(Dictionary<string, object> properties) : base(properties) { }
    }

    public class ManagementObjectCollection : IEnumerable
    {
        private readonly List<ManagementObject> objects;
        internal ManagementObjectCollection(List<ManagementObject> objects) { this.objects = objects; }
        public int Count => objects.Count;
        public IEnumerator GetEnumerator() => objects.GetEnumerator();
    }

    public class ManagementObjectSearcher : IDisposable
    {
        private const string Blocks = "/sys/block";

        /// <summary>
        /// The query string is ignored; every query returns the disks from /sys/block.
        /// </summary>
        public ManagementObjectSearcher(string queryString) { }

        // the whole disks (not loop, ram or device-mapper devices)
        public ManagementObjectCollection Get()
        {
            List<ManagementObject> disks = new List<ManagementObject>();
            // Without /sys/block, as on Windows, the result is empty rather than the machine's
            // disks.
            if (!Directory.Exists(Blocks)) return new ManagementObjectCollection(disks);
            foreach (string dir in Directory.GetDirectories(Blocks))
            {
                string name = Path.GetFileName(dir);
                if (name.StartsWith("loop") || name.StartsWith("ram") || name.StartsWith("dm-") || !Directory.Exists(Path.Combine(dir, "device"))) continue;
                string serial = Read(dir, "device/serial") ?? Read(dir, "device/wwid") ?? Read(dir, "serial");
                disks.Add(new ManagementObject(new Dictionary<string, object>
                {
                    ["InterfaceType"] = name.StartsWith("nvme") ? "NVMe" : name.StartsWith("vd") ? "VirtIO" : name.StartsWith("sd") ? "SCSI" : "IDE",
                    ["Model"] = Read(dir, "device/model") ?? name,
                    ["SerialNumber"] = serial,
                    ["PNPDeviceID"] = name.ToUpperInvariant(),
                }));
            }
            return new ManagementObjectCollection(disks);
        }

        private static string Read(string dir, string file)
        {
            string path = Path.Combine(dir, file);
            if (!File.Exists(path)) return null;
            string text = File.ReadAllText(path).Trim();
            return text.Length == 0 ? null : text;
        }

        public void Dispose() { }
    }
}
