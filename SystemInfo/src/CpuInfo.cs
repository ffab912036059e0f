namespace SystemInfo
{
    public class CpuInfo
    {
        private static CpuInfo _instance = new CpuInfo();

        private CpuInfo()
        { }

        public static CpuInfo GetInstance()
        {
            return _instance;
        }

        public string GetInfo()
        {
            string CpuInfo="";
            System.Management.ManagementClass mc = new System.Management.ManagementClass("Win32_Processor");
            System.Management.ManagementObjectCollection moc = mc.GetInstances();
            foreach (System.Management.ManagementObject mo in moc)
            {
                // One "|"-terminated ID per processor, in the order WMI returns them, so the
                // string changes if that order changes. A processor that reports no ID adds "|" alone.
                CpuInfo += System.Convert.ToString(mo.Properties["ProcessorId"].Value)+"|";
            }

            return CpuInfo;
        }
    }
}
