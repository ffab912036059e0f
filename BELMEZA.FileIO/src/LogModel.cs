using System;
using LORDELIX.FC.Menu;

namespace BELMEZA.FileIO
{
    /// <summary>
    /// One log entry; the line written to file is LogTime|MsgType|LogMsg.
    /// </summary>
    public class LogModel
    {
        /// <summary>
        /// log寫入時間
        /// </summary>
        public int LogTime
        { get; set; }
        /// <summary>
        /// 訊息類型 error message 
        /// </summary>
        public MsgType MsgType {
            get;set;
        }
        /// <summary>
        /// log內容
        /// </summary>
        public string LogMsg
        { get; set; }
        /// <summary>
        /// 建構子
        /// </summary>
        /// <param name="msgtype"></param>
        /// <param name="msg"></param>
        public LogModel(MsgType msgtype, string msg)
        {
            // Stores the time of day as an integer, so 09:05:03 becomes 90503 with the leading
            // zero lost.
            this.LogTime = int.Parse(DateTime.Now.ToString("HHmmss"));
            this.MsgType = msgtype;
            LogMsg = msg;
        }
        /// <summary>
        /// 空建構子
        /// </summary>
        public LogModel()
        { 
        
        }
    }
}
