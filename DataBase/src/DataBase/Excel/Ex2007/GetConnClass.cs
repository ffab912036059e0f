/*
 * Excel2007 counterpart of the 2003 class: it likewise returns a new, unopened OleDbConnection.
 */
using System.Data.OleDb;
using System.Data;

namespace DataBase.Excel.Ex2007
{
    public class GetConnClass : IGetConnection
    {
        #region IGetConnection 成员

        public IDbConnection GetConnection(string connstring)
        {
            return new OleDbConnection(connstring);
        }

        #endregion
    }
}
