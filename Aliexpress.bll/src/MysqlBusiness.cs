/*
 * Wraps one shared MySQL connection for user registration and access checks. The first call to
 * instance() takes the connection string from SqliteBusiness, which decrypts it, and builds the
 * single MysqlHelper. Each query passes its arguments through EscapeSql, formats them into the SQL
 * text, and reads only the first row of the result.
 */
using System;
using System.Linq;
using DataBase.Mysql;
using DataBase;

namespace Aliexpress.bll
{
    public class MysqlBusiness
    {
        private MysqlHelper mysqlHelper = null;
        private MysqlBusiness(string dblink)
        {
            mysqlHelper = new MysqlHelper(new string[] { dblink });
        }
        private static MysqlBusiness mysqlBusiness = null;
        private static object objlock = new object();

        /// <summary>
        /// The lock ensures that concurrent first calls build only one instance. If getLinkDB
        /// throws, the field stays null and the next call tries again.
        /// </summary>
        public static MysqlBusiness instance()
        {
            lock (objlock)
            {
                if (mysqlBusiness == null)
                {
                    string strCon = SqliteBusiness.instance().getLinkDB();
                    mysqlBusiness = new MysqlBusiness(strCon);
                }
                return mysqlBusiness;
            }
        }

        /// <summary>
        /// Backslashes are doubled along with quotes because MySQL treats a backslash as an escape
        /// in string literals; for example a'b\c becomes a''b\\c.
        /// </summary>
        private static string EscapeSql(string value)
        {
            if (value == null)
                return null;
            return value.Replace("\\", "\\\\").Replace("'", "''");
        }

        #region [注册用户信息]
        public void SaveToRemoteDataBase(string email, string sysinfo)
        {
            string sql = "insert into userinfo(email,sysinfo,status) values('{0}','{1}',1)";
            mysqlHelper.ExecuteSQL(string.Format(sql, EscapeSql(email), EscapeSql(sysinfo)));
        }
        #endregion

        #region [登入检验]
        /// <summary>
        /// Returns true when at least one row matches the email, whatever its other columns hold.
        /// </summary>
        public bool checkUserExists(string email)
        {
            string sql = "select * from userinfo where email='{0}'";
            System.Data.DataTable model = mysqlHelper.GetDataTable(string.Format(sql, EscapeSql(email)));
            if (model != null && model.Rows.Count > 0)
            {
                return true;
            }
            return false;
        }

        public DateTime getRegisterDate(string email)
        {
            string sql = "select regtime from userinfo where email='{0}'";
            System.Data.DataTable model = mysqlHelper.GetDataTable(string.Format(sql, EscapeSql(email)));
            if (model != null && model.Rows.Count > 0)
            {
                // DateTime.Parse uses the current culture, so the text form of the stored regtime
                // must be parseable in it.
                return DateTime.Parse(model.Rows[0][0].ToString());
            }
            else
            {
                throw (new Exception("系统未能找到该用户的注册信息，请重新注册！"));
            }
        }

        /// <summary>
        /// Returns null when no row exists for this email and module pair; otherwise returns the
        /// first row's validitydate.
        /// </summary>
        public DateTime? getUserModelPriv(string email, string modelname)
        {
            string sql = "select validitydate from priv_mode where email='{0}' and modename='{1}'";
            System.Data.DataTable model = mysqlHelper.GetDataTable(string.Format(sql, EscapeSql(email), EscapeSql(modelname)));
            if (model != null && model.Rows.Count > 0)
            {
                return DateTime.Parse(model.Rows[0][0].ToString());
            }
            else
            {
                return null;
            }
        }

        #endregion
    }
}
