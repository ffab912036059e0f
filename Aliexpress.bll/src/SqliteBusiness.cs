/*
 * Gives single-instance access to the local SQLite file keyword.dat, whose sysinfo table holds
 * key/value pairs. getKeyValues reads one value, getLinkDB decrypts the remote connection string
 * from it, and SaveSystemInfo upserts the email and sysinfo entries. Each public method first
 * checks that the file was found when the instance was built, and logs and throws if it was not.
 */
using System;
using System.Linq;
using System.Text;
using DataOperator.SqlLite;
using System.Windows.Forms;
using System.IO;
using Encryption;
using BELMEZA.FileIO;
using System.Data;

namespace Aliexpress.bll
{
    public class SqliteBusiness
    {
        private SqliteHelper sqlitehelper = null;

        /// <summary>
        /// The path is relative to the current working directory. If the file is absent,
        /// sqlitehelper stays null and every later call throws.
        /// </summary>
        private SqliteBusiness()
        {
            if (!File.Exists("keyword.dat"))
                return;
            sqlitehelper = new SqliteHelper(new string[] { "keyword.dat", @"Data Source=keyword.dat;Version=3; New=False;UTF8Encoding=True" });
        }

        /// <summary>
        /// The instance is created eagerly on first use of the type, so the file check runs only
        /// once per process.
        /// </summary>
        private static SqliteBusiness _instance = new SqliteBusiness();

        public static SqliteBusiness instance()
        {
            return SqliteBusiness._instance;
        }

        private static string EscapeSql(string value)
        {
            if (value == null)
                return null;
            // Only quotes are doubled, because SQLite does not treat a backslash as an escape
            // character.
            return value.Replace("'", "''");
        }

        #region [获取数据库连接]
        public string getLinkDB()
        {
            string linkDB = getKeyValues("dblink");
            // The stored value is DES ciphertext; the decrypted text becomes MysqlBusiness's
            // connection string.
            linkDB = EncryptAndDecrypt.DecryptDES(linkDB, "YOUR_KEY");
            return linkDB;
        }
        #endregion

        #region [获取用户信息]
        public string getKeyValues(string keyname)
        {
            if (sqlitehelper == null)
            {
                #region [记录]
               
                // LogTime holds the current day as an eight-digit yyyyMMdd integer.
                LocalLog.Instrance.WriteLog(new LogModel
                {
                    LogTime = int.Parse(DateTime.Now.ToString("yyyyMMdd")),
                    LogMsg = "sqlite初始化异常",
                    MsgType = LORDELIX.FC.Menu.MsgType.elog
                });
                #endregion
                throw (new Exception("程序异常，请重新下载"));
            }
            string sql = "select keyvalue from sysinfo where keyname='" + EscapeSql(keyname) + "'";
            DataSet ds = sqlitehelper.GetDataset(sql);
            // A missing key is logged and raised as an exception; it is never returned as null or
            // an empty string.
            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
            {
                #region [记录]

                LocalLog.Instrance.WriteLog(new LogModel
                {
                    LogTime = int.Parse(DateTime.Now.ToString("yyyyMMdd")),
                    LogMsg = "sqlite查询用户信息异常",
                    MsgType = LORDELIX.FC.Menu.MsgType.elog
                });
                #endregion
                throw (new Exception("系统异常，请重新下载"));
            }

            // If several rows share the keyname, only the first returned row is used.
            return ds.Tables[0].Rows[0][0].ToString();
        }
        #endregion

        #region [保存系统配置信息]
        /*<summary>
         * 保存系统配置信息
         * </summary>
        */
        public void SaveSystemInfo(string email, string sysinfo)
        {
            if (sqlitehelper == null)
            {
                #region [记录]

                LocalLog.Instrance.WriteLog(new LogModel
                {
                    LogTime = int.Parse(DateTime.Now.ToString("yyyyMMdd")),
                    LogMsg = "sqlite初始化异常",
                    MsgType = LORDELIX.FC.Menu.MsgType.elog
                });
                #endregion
                throw (new Exception("程序异常，请重新下载"));
            }

            string x_sql1 = "select count(*) from sysinfo where keyname='{0}'";
            string u_sql1 = "update sysinfo set keyvalue='{0}' where keyname='{1}'";
            string i_sql1 = "insert into sysinfo(keyname,keyvalue) values('{0}','{1}')";
            // Each key is written by counting its rows, then updating if any exist or inserting
            // otherwise. A key written only through this method therefore keeps a single row.
            if (sqlitehelper.getRowCount(string.Format(x_sql1, "email")) > 0)
            {
                sqlitehelper.ExecuteSQL(string.Format(u_sql1, EscapeSql(email), "email"));
            }
            else
            {
                sqlitehelper.ExecuteSQL(string.Format(i_sql1, "email", EscapeSql(email)));
            }

            if (sqlitehelper.getRowCount(string.Format(x_sql1, "sysinfo")) > 0)
            {
                sqlitehelper.ExecuteSQL(string.Format(u_sql1, EscapeSql(sysinfo), "sysinfo"));
            }
            else
            {
                sqlitehelper.ExecuteSQL(string.Format(i_sql1, "sysinfo", EscapeSql(sysinfo)));
            }
        }

        #endregion
    }
}
