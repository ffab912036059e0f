/*
 * Wraps the given connection string in a new, unopened OleDbConnection for the Excel2003 case of
 * DataBaseFactory; opening is left to the caller.
 */
using System.Data.OleDb;
using System.Data;
using DataBase;

namespace DataBase.Excel.Ex2003
{
    /// <summary>
    /// 获取Excel2003连接对象
    /// </summary>
    public class GetConnClass :IGetConnection
    {
           #region IGetConnection 成员

        public IDbConnection GetConnection(string connstring)
        {
            return new OleDbConnection(connstring);
        }

        #endregion


    }
}
