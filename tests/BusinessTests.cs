using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Aliexpress.bll;
using DataBase.Mysql;
using Encryption;
using SystemInfo;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    // Needs the services that services.sh starts, and http_proxy pointing at the web stand-in.
    public class BusinessTests
    {
        static string NewEmail()
        {
            // 32 hex digits without dashes, so each call gives an email that no earlier row holds.
            return Guid.NewGuid().ToString("N") + "@test.example";
        }

        [Fact]
        public void SaveSystemInfoInsertsThenUpdates()
        {
            // After the second save, getKeyValues must return the newest email and sysinfo,
            // apostrophe included.
            SqliteBusiness.instance().SaveSystemInfo("first@test.example", "info1");
            string email = NewEmail();
            SqliteBusiness.instance().SaveSystemInfo(email, "it's info2");
            Assert.Equal(email, SqliteBusiness.instance().getKeyValues("email"));
            Assert.Equal("it's info2", SqliteBusiness.instance().getKeyValues("sysinfo"));
        }

        [Fact]
        public void MissingKeyThrowsAndLogs()
        {
            // A missing key throws a plain Exception with a fixed message and logs the failure to
            // ./yyyyMMdd.log with type 2, MsgType.elog.
            var ex = Assert.Throws<Exception>(() => SqliteBusiness.instance().getKeyValues("no such key"));
            Assert.Equal("系统异常，请重新下载", ex.Message);
            string day = DateTime.Now.ToString("yyyyMMdd");
            Assert.Contains(day + "|2|sqlite查询用户信息异常", File.ReadAllLines("./" + day + ".log"));
        }

        [Fact]
        public void LinkDBOpensTheMysqlServer()
        {
            // getLinkDB must give a connection string for the local MySQL server, where userinfo
            // exists.
            string link = SqliteBusiness.instance().getLinkDB();
            Assert.Contains("Server=127.0.0.1", link);
            Assert.True(new MysqlHelper(link).CheckTableExist("userinfo"));
        }

        [Fact]
        public void RegistersUserWithStatusOne()
        {
            string email = NewEmail();
            MysqlBusiness.instance().SaveToRemoteDataBase(email, "it's me");
            var row = new MysqlHelper(SqliteBusiness.instance().getLinkDB())
                .GetDataTable("select sysinfo, status from userinfo where email='" + email + "'").Rows[0];
            // A new registration stores sysinfo unchanged and status 1.
            Assert.Equal("it's me", row["sysinfo"]);
            Assert.Equal(1, Convert.ToInt32(row["status"]));
        }

        [Fact]
        public void CheckUserExists()
        {
            string email = NewEmail();
            Assert.False(MysqlBusiness.instance().checkUserExists(email));
            MysqlBusiness.instance().SaveToRemoteDataBase(email, "x");
            Assert.True(MysqlBusiness.instance().checkUserExists(email));
        }

        [Fact]
        public void RegisterDateOrError()
        {
            string email = NewEmail();
            // An unregistered email throws with a fixed message; once registered, the date must
            // lie within a minute of now.
            var ex = Assert.Throws<Exception>(() => MysqlBusiness.instance().getRegisterDate(email));
            Assert.Equal("系统未能找到该用户的注册信息，请重新注册！", ex.Message);
            MysqlBusiness.instance().SaveToRemoteDataBase(email, "x");
            Assert.InRange(MysqlBusiness.instance().getRegisterDate(email), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
        }

        [Fact]
        public void UserModelPriv()
        {
            string email = NewEmail();
            // No priv_mode row gives null; a row gives its validitydate, and only for the module
            // it names.
            Assert.Null(MysqlBusiness.instance().getUserModelPriv(email, "batch"));
            new MysqlHelper(SqliteBusiness.instance().getLinkDB())
                .ExecuteSQL("insert into priv_mode(email, modename, validitydate) values('" + email + "', 'batch', '2027-03-04 05:06:07')");
            Assert.Equal(new DateTime(2027, 3, 4, 5, 6, 7), MysqlBusiness.instance().getUserModelPriv(email, "batch"));
            Assert.Null(MysqlBusiness.instance().getUserModelPriv(email, "other"));
        }

        [Fact]
        public void SysinfoIsTheEncryptedFingerprint()
        {
            string expected = CpuInfo.GetInstance().GetInfo() + "$" + HardDiskInfo.GetInstrance().GetInfo() + "$" + AdapterInfo.GetInstrance().GetInfo();
            // Decrypting with the same key must give the CPU, disk and adapter info joined with
            // "$", in that order.
            Assert.Equal(expected, EncryptAndDecrypt.DecryptDES(Until.getSysinfo(), "YOUR_KEY"));
        }

        [Fact]
        public void CurrentDateTimeFromTheTimeService()
        {
            // The service's time and the local clock must agree within a minute.
            Assert.InRange(Until.getCurrentDateTime().Value, DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
        }

        [Fact]
        public void LoadRegexConfigWhenVersionIsCurrent()
        {
            var dict = new Dictionary<string, string>();
            // LoadRegexConfig must return true and fill dict with exactly these ten keys in this
            // order.
            Assert.True(ReadXmlConfig.LoadRegexConfig(dict));
            Assert.Equal(new[] { "esearchurl", "searchurl", "root", "line", "count", "keywords", "batch_col_0", "batch_col_1", "batch_url", "batch_regex" }, dict.Keys.ToArray());
            Assert.Equal("搜索量", dict["batch_col_1"]);
        }
    }
}
