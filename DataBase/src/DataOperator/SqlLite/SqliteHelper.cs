/*
 * Wraps one SQLite connection that the constructor opens through Conn. Conn uses the caller's
 * connection string when the file exists; otherwise it builds its own string from the path.
 * ExecuteSQL, GetDataset, getRowCount and CheckTableExist all run on that shared connection and
 * rethrow failures as a plain Exception carrying the original message. Close, which the finalizer
 * also calls, closes the connection if it is open.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SQLite;
using System.IO;

namespace DataOperator.SqlLite
{
    public class SqliteHelper : IDatabase<SQLiteConnection>
    {
        private SQLiteConnection sqliteConn = null;
        public SqliteHelper(params string[] pars)
        {
            sqliteConn = Conn(pars);
        }

        /// <summary>
        /// Leaves sqliteConn null, so a later Close hits an exception inside its try and returns
        /// false.
        /// </summary>
        private SqliteHelper()
        {
            
        }

        /// <summary>
        /// Close catches every exception, so no error escapes while the object is being finalized.
        /// </summary>
        ~SqliteHelper()
        {
            Close();
        }

        #region IDatabase<SQLiteConnection> 成员

        public SQLiteConnection Conn(params string[] pars)
        {
            // pars[0] is the database file path; pars[1] is the connection string, used only when
            // that file already exists.
            if (pars == null || pars.Length != 2)
            {
                throw new Exception("请输入Sqllite数据库路径与连接字符串");   
            }
            SQLiteConnection conn;
            if (File.Exists(pars[0]))
            {
                conn = new SQLiteConnection(pars[1]);
            }
            else
            {
                // Example: pars[0] = "data.db" not on disk gives "Data Source=data.db;
                // New=True;UTF8Encoding=True", and pars[1] is ignored.
                conn = new SQLiteConnection("Data Source=" + pars[0] + "; New=True;UTF8Encoding=True");
            }

            // Conn does not store the connection in sqliteConn; the constructor keeps the returned
            // object.
            conn.Open();
            return conn;
        }

        public int ExecuteSQL(string sql)
        {
            try
            {
                SQLiteCommand cmd = new SQLiteCommand(sql, sqliteConn);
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
                SQLiteDataAdapter adapter = new SQLiteDataAdapter(sql, sqliteConn);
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

        /// <summary>
        /// 执行select count(*)语句，返回行数
        /// </summary>
        public int getRowCount(string sql)
        {
            try
            {
                SQLiteCommand cmd = new SQLiteCommand(sql, sqliteConn);
                // ExecuteScalar yields the first column of the first row, and Convert.ToInt32
                // turns a null result into 0.
                return Convert.ToInt32(cmd.ExecuteScalar());
            }
            catch (Exception ex)
            {
                throw new Exception("Sqlite 获取数据集错误：" + ex.Message);
            }
        }

        public bool Close()
        {
            try
            {
                if (sqliteConn.State == ConnectionState.Open)
                {
                    sqliteConn.Close();
                }
                return true;
            }
            catch (Exception)
            {

                return false;
            }
      
            
        }

        public bool CheckTableExist(string tablename)
        {
            // The name is bound as a parameter, and type='table' leaves views and indexes out of
            // the count.
            string sql = "SELECT COUNT(*) FROM sqlite_master where type='table' and name=@name";
            DataSet ds;
            try
            {
                SQLiteCommand cmd = new SQLiteCommand(sql, sqliteConn);
                // Surrounding spaces are trimmed first, so " users " is looked up as "users".
                cmd.Parameters.AddWithValue("@name", tablename.Trim());
                SQLiteDataAdapter adapter = new SQLiteDataAdapter(cmd);
                ds = new DataSet();
                adapter.Fill(ds);
                adapter.Dispose();
            }
            catch (Exception ex)
            {
                throw new Exception("Sqlite 获取数据集错误：" + ex.Message);
            }
            // Any empty result gives false rather than an exception; COUNT(*) normally returns
            // exactly one row.
            if (ds == null || ds.Tables == null || ds.Tables.Count == 0 || ds.Tables[0].Rows == null || ds.Tables[0].Rows.Count == 0)
            {
                return false;
            }

            // A count of 1 or more returns true, for example 1 when the table exists.
            return Convert.ToInt64(ds.Tables[0].Rows[0][0]) > 0;
        }

        #endregion
    }
}
