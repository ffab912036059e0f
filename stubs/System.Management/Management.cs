// Stand-in for System.Management (WMI), which is Windows-only. It holds only the members that
// SystemInfo calls, and answers the WMI classes that it asks for from this Linux machine:
// Win32_Processor from /proc/cpuinfo, Win32_DiskDrive from /sys/block, Win32_NetworkAdapterConfiguration
// from /sys/class/net and Win32_baseboard from /sys/class/dmi. A source that is missing or unreadable
// lists no object.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace System.Management
{
    public class PropertyData
    {
        public object Value { get; internal set; }
    }

    public class PropertyDataCollection : Dictionary<string, PropertyData>
    {
        internal PropertyDataCollection() : base(StringComparer.OrdinalIgnoreCase) { }
    }

    public class ManagementObject : IDisposable
    {
        public PropertyDataCollection Properties { get; } = new PropertyDataCollection();

        internal ManagementObject(params object[] nameValues)
        {
            for (int i = 0; i < nameValues.Length; i += 2)
                Properties[(string)nameValues[i]] = new PropertyData { Value = nameValues[i + 1] };
        }

        public object this[string propertyName]
        {
            // An unknown property throws KeyNotFoundException here, not the ManagementException
            // that WMI throws.
            get { return Properties[propertyName].Value; }
        }

        public void Dispose() { }
    }

    public class ManagementObjectCollection : List<ManagementObject>, IDisposable
    {
        public void Dispose() { }

        internal ManagementObjectCollection(IEnumerable<ManagementObject> objects) : base(objects) { }

        internal static ManagementObjectCollection Of(string className)
        {
            switch (className.ToLowerInvariant())
            {
                case "win32_processor": return new ManagementObjectCollection(Processors());
                case "win32_diskdrive": return new ManagementObjectCollection(DiskDrives());
                case "win32_networkadapterconfiguration": return new ManagementObjectCollection(Adapters());
                case "win32_baseboard": return new ManagementObjectCollection(Baseboards());
            }
            throw new ManagementException("Invalid class " + className);
        }

        static string Read(string path)
        {
            try { return File.ReadAllText(path).Trim(); }
            catch (Exception) { return null; }
        }

        static readonly string[] CpuIdKeys = { "vendor_id", "cpu family", "model", "stepping",
            "CPU implementer", "CPU architecture", "CPU variant", "CPU part", "CPU revision" };

        // One processor per physical id, identified by its vendor, family, model and stepping.
        static IEnumerable<ManagementObject> Processors()
        {
            string cpuinfo = Read("/proc/cpuinfo");
            if (cpuinfo == null) yield break;
            var seen = new HashSet<string>();
            foreach (string block in cpuinfo.Split(new[] { "\n\n" }, StringSplitOptions.RemoveEmptyEntries))
            {
                var fields = new Dictionary<string, string>();
                foreach (string line in block.Split('\n'))
                {
                    int colon = line.IndexOf(':');
                    if (colon > 0) fields[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
                }
                // ProcessorId here joins the cpuinfo values of CpuIdKeys with "-" rather than
                // giving WMI's hex CPUID value, and blocks that share a physical id, or all that
                // lack one, yield a single object.
                string id = string.Join("-", CpuIdKeys.Where(fields.ContainsKey).Select(k => fields[k]));
                string package;
                fields.TryGetValue("physical id", out package);
                if (id.Length > 0 && seen.Add(package))
                    yield return new ManagementObject("ProcessorId", id);
            }
        }

        static IEnumerable<ManagementObject> DiskDrives()
        {
            if (!Directory.Exists("/sys/block")) yield break;
            foreach (string dev in Directory.GetDirectories("/sys/block").OrderBy(d => d, StringComparer.Ordinal))
            {
                string model = Read(Path.Combine(dev, "device", "model"));
                if (!string.IsNullOrEmpty(model))
                    yield return new ManagementObject("Model", model);
            }
        }

        static IEnumerable<ManagementObject> Adapters()
        {
            if (!Directory.Exists("/sys/class/net")) yield break;
            foreach (string dev in Directory.GetDirectories("/sys/class/net").OrderBy(d => d, StringComparer.Ordinal))
            {
                string mac = Read(Path.Combine(dev, "address"));
                string state = Read(Path.Combine(dev, "operstate"));
                if (!string.IsNullOrEmpty(mac) && state != null)
                    yield return new ManagementObject("MacAddress", mac.ToUpperInvariant(), "IPEnabled", state == "up");
            }
        }

        static IEnumerable<ManagementObject> Baseboards()
        {
            string serial = Read("/sys/class/dmi/id/board_serial");
            // An unreadable board_serial gives no object here, whereas WMI still lists the board.
            if (serial != null)
                yield return new ManagementObject("SerialNumber", serial);
        }
    }

    public class ManagementException : Exception
    {
        public ManagementException(string message) : base(message) { }
    }

    public class ManagementClass : IDisposable
    {
        public void Dispose() { }

        private readonly string path;

        public ManagementClass(string path)
        {
            this.path = path;
        }

        public ManagementObjectCollection GetInstances()
        {
            return ManagementObjectCollection.Of(path);
        }
    }

    public class ManagementObjectSearcher : IDisposable
    {
        public void Dispose() { }

        private readonly string query;

        public ManagementObjectSearcher(string queryString)
        {
            query = queryString;
        }

        // Only "select * from <class>" queries, as SystemInfo sends them.
        public ManagementObjectCollection Get()
        {
            string[] words = query.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            int from = Array.FindIndex(words, w => w.Equals("from", StringComparison.OrdinalIgnoreCase));
            if (from < 0 || from + 1 >= words.Length) throw new ManagementException("Invalid query " + query);
            // Only the word after "from" picks the class, and a WHERE clause is ignored, unlike
            // WMI.
            return ManagementObjectCollection.Of(words[from + 1]);
        }
    }
}
