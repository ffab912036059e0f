using System;
using System.Data;
using System.Data.OleDb;

namespace DataBase.Excel
{
    /// <summary>
    /// 数据访问类
    /// </summary>
    public class DataHelper : IDataBaseHelper
    {
        private IDbConnection _conn;

        /// <summary>
        /// 连接对象
        /// </summary>
        public IDbConnection Connect
        {
            set { _conn = value; }
            get { return _conn; }
        }

        /// <summary>
        /// 打开连接
        /// </summary>
        /// <param name="conn"></param>
        public void Open(IDbConnection conn)
        {
            // Opening only when not already open avoids the InvalidOperationException a second
            // Open would raise.
            if (conn.State != ConnectionState.Open)
                conn.Open();           
        }

        /// <summary>
        ///   关闭相关数据库连接资源
        /// </summary>
        public void Close(IDbConnection conn)
        {
            if (conn.State != ConnectionState.Closed)
                conn.Close();
        }

        /// <summary>
        /// 设置IDbConnection
        /// </summary>
        /// <param name="conn"></param>
        public void SetConnection(IDbConnection conn)
        {
            _conn = conn;
        }

        /// <summary>
        /// 获取数据集
        /// </summary>
        /// <param name="sqltext">sql查询语句</param>
        public System.Data.DataSet GetDataBase(string sqltext)
        {
            DataSet ds = new DataSet();
            try
            {
                if (Connect.State != ConnectionState.Open)
                {
                    Connect.Open();
                }
                // The connection must be an OleDbConnection, or this cast throws. That exception
                // reaches the caller, like any other, through the catch below.
                OleDbDataAdapter sqladap = new OleDbDataAdapter(sqltext, (OleDbConnection) Connect);
                ds = new DataSet();

                sqladap.Fill(ds);
            }
            catch (Exception ex)
            {
                throw new Exception("Excel 获取数据集错误：" + ex.Message);
            }
            finally
            {
                // The connection is closed even after a successful fill, so no connection stays
                // open between calls.
                if (Connect.State != ConnectionState.Closed)
                {
                    Connect.Close();
                }               
            }
            return ds;
        }


    }


}
