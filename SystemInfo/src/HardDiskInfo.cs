/*
 * Joins the model string of each disk drive that WMI reports in Win32_DiskDrive into one
 * "|"-terminated string. Callers reach it through one shared instance.
 */
using System.Management;

namespace SystemInfo
{
    public class HardDiskInfo
    {
        private static HardDiskInfo _instance = new HardDiskInfo();

        private HardDiskInfo()
        { }


        public static HardDiskInfo GetInstrance()
        {
            return _instance;
        }

        public string GetInfo()
        {
            string diskKey = "";

            ManagementClass mc = new ManagementClass("Win32_DiskDrive");
            ManagementObjectCollection moc = mc.GetInstances();
            foreach (ManagementObject mo in moc)
            {
                
                    // Drives come in WMI's order, and a drive that reports no model adds "|"
                    // alone.
                    diskKey += (string)(mo.Properties["Model"].Value)+"|";
            }
            moc.Dispose();
            mc.Dispose();

            return diskKey;
        }
    }
}
