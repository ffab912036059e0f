/*
 * Builds an encrypted machine fingerprint from CPU, hard disk and network adapter details, and
 * fetches the current time from a web service rather than the local clock.
 */
using System;
using SystemInfo;
using Encryption;
using DH.FC.WEBDOWN;


namespace Aliexpress.bll
{
    public class Until
    {
        /// <summary>
        /// 获取系统信息加密
        /// </summary>
        /// <returns></returns>
        public static string getSysinfo()
        {
            string cpuinfo = CpuInfo.GetInstance().GetInfo();
            string harddiskinfo = HardDiskInfo.GetInstrance().GetInfo();
            string adapterinfo = AdapterInfo.GetInstrance().GetInfo();
            // The parts are joined as cpu$disk$adapter before DES encryption.
            string sysinfo = cpuinfo + "$" + harddiskinfo + "$" + adapterinfo;
            return EncryptAndDecrypt.EncryptDES(sysinfo, "YOUR_KEY");
        }

        public static DateTime? getCurrentDateTime()
        {
            string url = "http://timeservice.example/time.php";
            DateTime? currenttime = null;
            int i = 0;
            // currenttime starts as null, so the loop runs at least once. Download and parse
            // errors are not caught here and reach the caller.
            while (i < 3 && currenttime == null)
            {
                string sNetTime = DownloadHelper.DownloadString(url);
                currenttime = DateTime.Parse(sNetTime);
                i++;
            }
            return currenttime;
        }
    }
}
