/*
 * Turns a connection string into an IDbConnection; DataBaseFactory chooses the implementation by
 * database type.
 */
using System.Data;

namespace DataBase
{
    /// <summary>
    /// 获取连接对象的接口
    /// </summary>
    public interface IGetConnection
    {
        IDbConnection GetConnection(string connstring);
    }
}
