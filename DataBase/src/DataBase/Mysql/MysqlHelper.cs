/*
 * Runs SQL against MySQL through a single MySqlConnection that the constructor opens through Conn.
 * The connection stays open until Close is called. ExecuteSQL, GetDataset, GetDataTable and
 * CheckTableExist all reuse it without opening or closing it. ExecuteSQL, GetDataset and
 * GetDataTable rethrow any failure as a plain Exception that carries the original message.
 */
using System;
using System.Data;

using MySql.Data;
using MySql.Data.MySqlClient;
using DataOperator;

namespace DataBase.Mysql
{
    public class MysqlHelper : IDatabase<MySqlConnection>
    {
        private MySqlConnection mysqlConn = null;

        /// <summary>
        /// pars must hold exactly one element, the connection string. Conn also assigns mysqlConn
        /// itself, so this assignment stores the same object again.
        /// </summary>
        public MysqlHelper(params string[] pars)
        {
            mysqlConn = Conn(pars);
        }

        public bool CheckTableExist(string tablename)
        {
            MySqlCommand cmd = new MySqlCommand("SELECT COUNT(*) FROM information_schema.tables WHERE table_schema = DATABASE() AND table_name = @name", mysqlConn);
            cmd.Parameters.AddWithValue("@name", tablename.Trim());
            // table_schema = DATABASE() limits the check to the database selected by the
            // connection string. COUNT(*) comes back boxed, so Convert.ToInt64 reads it.
            return Convert.ToInt64(cmd.ExecuteScalar()) > 0;
        }

        public bool Close()
        {
            try
            {
                // A connection that is already closed counts as success; false is returned only
                // when Close throws.
                if (mysqlConn.State == ConnectionState.Open)
                {
                    mysqlConn.Close();
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public MySqlConnection Conn(params string[] pars)
        {
            // A null array fails on pars.Length with a NullReferenceException rather than this
            // message.
            if (pars.Length != 1) throw new Exception("数据库信息存在异常！");
            string conn_str = pars[0];
            mysqlConn = new MySqlConnection(conn_str);
            if (mysqlConn.State != ConnectionState.Open)
            {
                mysqlConn.Open();
            }
            return mysqlConn;
        }

        public int ExecuteSQL(string sql)
        {
            try
            {
                MySqlCommand cmd = new MySqlCommand(sql, mysqlConn);
                // CommandTimeout is in seconds, so 60000 allows about 16.7 hours per statement.
                cmd.CommandTimeout = 60000;
                return cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {

                throw new Exception(string.Format("Sqlite执行{0}错误：{1}", sql, ex.Message));
            }
        }

        public DataSet GetDataset(string sql)
        {
            try
            {
                MySqlDataAdapter adapter = new MySqlDataAdapter(sql, mysqlConn);
                DataSet ds = new DataSet();
                adapter.Fill(ds);
                adapter.Dispose();
                return ds;
            }
            catch (Exception ex)
            {
                throw new Exception("Sqlite 获取数据集错误：" + ex.Message);
            }
        }

        public DataTable GetDataTable(string sql)
        {
            try
            {
                DataSet ds = GetDataset(sql);
                // Only the first result table is returned. A statement with no result set fills no
                // tables and yields null.
                if (ds != null && ds.Tables.Count > 0) return ds.Tables[0];
                return null;
            }
            catch (Exception ex)
            {
                throw new Exception("Sqlite 获取数据集错误：" + ex.Message);
            }
        }
    }
}
