/*
 * Reads the baseboard serial number through a WMI query on Win32_baseboard. The value is returned
 * by GetInfo on the single shared instance.
 */
using System.Linq;
using System.Management;

namespace SystemInfo
{
    public class MainboardInfo
    {
        private static MainboardInfo _instance = new MainboardInfo();

        private MainboardInfo()
        { }

        public static MainboardInfo GetInstance()
        {
            return _instance;
        }

        public string GetInfo()
        {
            string result = string.Empty;
            ManagementObjectSearcher mbIndex =
                          new ManagementObjectSearcher("select * from Win32_baseboard");
            ManagementObjectCollection mbs = mbIndex.Get();
            foreach (ManagementObject mb in mbs)
            {
                result = System.Convert.ToString(mb["SerialNumber"]);
                // Only the first baseboard is read, so any further boards never change the result.
                break;
            }
            // The collection and the searcher are disposed once the serial has been copied into a
            // string.
            mbs.Dispose();
            mbIndex.Dispose();
            // An empty string comes back when WMI reports no baseboard or no serial number.
            return result;
        }

    }
}
