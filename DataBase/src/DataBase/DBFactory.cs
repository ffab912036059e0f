/*
 * Maps a DataBaseType value to a ready IDataBaseHelper. CreateFactory chooses the helper class,
 * and GetConn chooses an IGetConnection that turns the connection string into an IDbConnection.
 * That connection is passed to the helper's SetConnection before the helper is returned. Only
 * Excel2003 and Excel2007 are handled here.
 */
using System.Data;

namespace DataBase
{
    /// <summary>
    /// 数据库类型
    /// </summary>
    public enum DataBaseType
    {
        Excel, Excel2003, Excel2007, Sqlite, SqlServer, Oracle, MySQL
    }

    /// <summary>
    /// 数据库操作接口
    /// </summary>
    public interface IDataBaseHelper
    {
        void SetConnection(IDbConnection conn);
        DataSet GetDataBase(string sqltext);
        void Open(IDbConnection conn);
        void Close(IDbConnection conn);
 
    }
  

    public class DataBaseFactory
    {
        /// <summary>
        /// Builds the connection without opening it; DataHelper opens it for each query and closes
        /// it afterwards.
        /// </summary>
        static IDbConnection GetConn(DataBaseType type,string connstr)
        {
            IGetConnection getConn = null;
            switch (type)
            {
                case DataBaseType.Excel2003:
                    getConn = new Excel.Ex2003.GetConnClass();
                    break;
                case DataBaseType.Excel2007:
                    getConn = new Excel.Ex2007.GetConnClass();
                    break;
            }
            return getConn.GetConnection(connstr);
        }
        /// <summary>
        /// 工厂
        /// </summary>
        public static IDataBaseHelper CreateFactory(DataBaseType type,string connstr)
        {
            IDataBaseHelper dataBaseHelper=null;
            switch (type)
            {
                
                // Both Excel cases use the same DataHelper and differ only in which GetConnClass
                // GetConn uses.
                case DataBaseType.Excel2003:
                    dataBaseHelper = new Excel.DataHelper();
                    dataBaseHelper.SetConnection(GetConn(type, connstr));
                    break;   
                case DataBaseType.Excel2007:
                    dataBaseHelper = new Excel.DataHelper();
                    dataBaseHelper.SetConnection(GetConn(type, connstr));
                    break;              
            }
            // Stays null for Excel, Sqlite, SqlServer, Oracle and MySQL, because no case sets it.
            return dataBaseHelper;
        }
    }
}
