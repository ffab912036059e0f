/*
 * Builds one string from the MAC addresses of the network adapters that WMI lists in
 * Win32_NetworkAdapterConfiguration, keeping only IP-enabled ones. Callers reach it through one
 * shared instance.
 */
using System;
using System.Management;

namespace SystemInfo
{
    public class AdapterInfo
    {
        private static AdapterInfo _instance = new AdapterInfo();

        private AdapterInfo()
        { }

        public static AdapterInfo GetInstrance()
        {
            return _instance;
        }

        public string GetInfo()
        {
            string key = "";

            ManagementClass mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
            ManagementObjectCollection moc = mc.GetInstances();
            foreach (ManagementObject mo in moc)
            {
                // Each kept address is followed by "|", so two adapters give "A|B|" and no enabled
                // adapter gives an empty string.
                if ((Boolean)mo["IPEnabled"] == true)
                    key += mo["MacAddress"].ToString()+"|";
                mo.Dispose();
            }
            moc.Dispose();
            mc.Dispose();

            return key;
        }
    }

}
