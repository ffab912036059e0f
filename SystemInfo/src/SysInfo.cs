/*
 * Joins the CPU, disk and adapter strings from the other shared instances into one value and
 * passes it to EncryptAndDecrypt.EncryptDES.
 */
using Encryption;

namespace SystemInfo
{
    public class SysInfo
    {
        private static SysInfo _instance = new SysInfo();

        private SysInfo()
        { }


        public static SysInfo GetInstrance()
        {
            return _instance;
        }

        private string getSysinfo()
        {
            string cpuInfo = CpuInfo.GetInstance().GetInfo();
            string diskInfo = HardDiskInfo.GetInstrance().GetInfo();
            string adapterInfo = AdapterInfo.GetInstrance().GetInfo();
            // "$" keeps the three parts apart, for example "C1|$D1|$M1|", since each part ends in
            // "|".
            string sysInfo = cpuInfo + "$" + diskInfo + "$" + adapterInfo;
            return EncryptAndDecrypt.EncryptDES(sysInfo, "KEY_HERE");
        }
    }
}
