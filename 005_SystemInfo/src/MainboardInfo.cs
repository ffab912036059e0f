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
            // Only the first baseboard reported is used; the loop stops after reading its serial
            // number.
            foreach (ManagementObject mb in mbIndex.Get())
            {
                result = mb["SerialNumber"].ToString();
                break;
            }
            // An empty string comes back when WMI reports no baseboard.
            return result;
        }

    }
}
