/*
 * Writes log entries to a SQLite file, log.dat, and reads them back for one day. Creating an
 * instance makes sure the TBLOG table exists. SaveLog stamps each entry with the current date and
 * time. GetLog turns the stored rows back into LogModel objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using DataOperator.SqlLite;

namespace BELMEZA.FileIO
{
    public class DataBaseLog
    {
        public static DataBaseLog Instrance { get { return _instrance; } }
        /// <summary>
        /// The static initializer runs the constructor once, so the table check happens before
        /// first use.
        /// </summary>
        private static DataBaseLog _instrance = new DataBaseLog();
        /// <summary>
        /// 日志数据库 log.dat（当前目录，不存在时建立）及其日志表
        /// </summary>
        private SqliteHelper sqliteHelper = new SqliteHelper("log.dat", "Data Source=log.dat;Version=3;UTF8Encoding=True");
        public DataBaseLog()
        {
            if (!sqliteHelper.CheckTableExist("TBLOG"))
                sqliteHelper.ExecuteSQL("create table TBLOG(LogDate varchar(8),LogTime varchar(6),LogType int,LogMsg text)");
        }
        /// <summary>
        /// 保存日志到数据库
        /// </summary>
        /// <param name="logModel">日志</param>
        public void SaveLog(LogModel logModel)
        {
           // Doubling single quotes lets the message sit inside a SQL string literal; a null
           // message is stored as empty.
           string logMsg = (logModel.LogMsg ?? string.Empty).Replace("'", "''");
           // LogTime is stored as HHmmss text, so 14:05:09 becomes "140509"; MsgType is stored as
           // its integer value.
           string sql ="insert into TBLOG(LogDate,LogTime,LogType,LogMsg)values('"+DateTime.Now.ToString("yyyyMMdd")+"','"+DateTime.Now.ToString("HHmmss")+"',"+(int)logModel.MsgType+",'"+logMsg+"')"; 
            try
            {
               sqliteHelper.ExecuteSQL(sql);
            }
            catch (Exception er)
            {
                // Only the original message text is kept; the caught exception is not attached.
                throw new Exception("日志保存数据库错误："+er.Message);
            }
        }
        public List<LogModel> GetLog(int date)
        {
            // date should be in yyyyMMdd form to match the stored LogDate text.
            string sql = "select LogTime,LogType,LogMsg from TBLOG where LogDate=" + date;
            try
            {
                DataSet ds = sqliteHelper.GetDataset(sql);
                List<LogModel> list = new List<LogModel>();
                if (ds == null || ds.Tables.Count == 0) return list;
                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    LogModel model = new LogModel();
                    // Parsing to int drops leading zeros, so "090501" becomes 90501.
                    model.LogTime = int.Parse(ds.Tables[0].Rows[i]["LogTime"].ToString());
                    model.MsgType =(LORDELIX.FC.Menu. MsgType)int.Parse(ds.Tables[0].Rows[i]["LogType"].ToString());
                    model.LogMsg  = ds.Tables[0].Rows[i]["LogMsg"].ToString();
                    list.Add(model);
                }
                return list;
            }
            catch (Exception er)
            {
                throw new Exception("日志保存数据库错误："+er.Message);
            }
        }
    }
}
