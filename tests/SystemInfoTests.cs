/*
 * Checks the fingerprint parts against this Linux machine. CPU info must end with "|" and hold the
 * first vendor or implementer value, and every up adapter's uppercase MAC must appear followed by
 * "|". Disk info must be empty or end with "|", and mainboard info must hold no "|".
 */
using System.IO;
using System.Linq;
using SystemInfo;
using Xunit;

namespace Tests
{
    public class SystemInfoTests
    {
        [Fact]
        public void ReadsThisMachine()
        {
            string cpu = CpuInfo.GetInstance().GetInfo();
            Assert.EndsWith("|", cpu);
            Assert.Contains(File.ReadAllLines("/proc/cpuinfo").First(l => l.StartsWith("vendor_id") || l.StartsWith("CPU implementer")).Split(':')[1].Trim(), cpu);

            string adapters = AdapterInfo.GetInstrance().GetInfo();
            foreach (string dev in Directory.GetDirectories("/sys/class/net").Where(d => File.ReadAllText(d + "/operstate").Trim() == "up"))
                Assert.Contains(File.ReadAllText(dev + "/address").Trim().ToUpperInvariant() + "|", adapters);

            string disks = HardDiskInfo.GetInstrance().GetInfo();
            Assert.True(disks == "" || disks.EndsWith("|"));
            Assert.DoesNotContain("|", MainboardInfo.GetInstance().GetInfo());
        }
    }
}
