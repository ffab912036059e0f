using System.Data.Common;
using System.Data;

namespace DataOperator
{
    /// <summary>
    /// T is the provider's connection type, which Conn returns. The meaning and number of the pars
    /// values depend on each implementation.
    /// </summary>
    public interface IDatabase<T>
    {
        ///<summary>
        ///连接数据库
        ///</summary>
        T Conn(params string[] pars);

        /// <summary>
        /// 执行SQL语句
        /// </summary>
        int ExecuteSQL(string sql);

        /// <summary>
        /// 执行查询语句
        /// </summary>
        DataSet GetDataset(string sql);

        /// <summary>
        /// 检查当前数据库是否存在相应表
        /// </summary>
        bool CheckTableExist(string tablename);
    
        ///<summary>
        ///断开链接
        ///</summary>
        bool Close();
    }
}
