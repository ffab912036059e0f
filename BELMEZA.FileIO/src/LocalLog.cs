/*
 * Reads and writes text and log files through one shared instance, with every method locking on
 * the same static object so file access in this process runs one call at a time. The WriteLog
 * overloads that take a string, an exception or a LogModel without a path all end in the
 * path-taking WriteLog, using a per-day file in the current directory. Each log line is written as
 * time, numeric message type and message, separated by '|'. Each method first creates the file's
 * folder if it is missing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace BELMEZA.FileIO
{
   public class LocalLog
    {
       /// <summary>
       /// Created once when the class loads and exposed through Instrance.
       /// </summary>
       static LocalLog _instrance=new LocalLog();
       public static LocalLog Instrance
        { 
            get { return LocalLog._instrance; }
        }
       static object fileLock = new object();
       /// <summary>
       /// 寫入文字檔內容
       /// </summary>
       /// <param name="line">內容</param>
       /// <param name="path">文字檔路徑</param>
       /// <param name="filemode">開啟模式</param>
       public void WriteLine(string line, string path,FileMode filemode=FileMode.Append)
        {
            // Static lock, so separate threads writing the same file cannot interleave.
            lock (fileLock)
            {
                /// <summary>
                /// 檢查資料夾確認存在
                /// </summary>
                CheckDirectoryExist(path);
                /// <summary>
                /// 先將檔案刪除，在重新建立包含內文的檔案 
                /// </summary>
                if (File.Exists(path))
                    File.Delete(path);
                // The file was just deleted, so the mode must be one that creates a missing file,
                // such as Append or Create; Open or Truncate would throw here. With Append the
                // file ends up holding only this line.
                using (FileStream fs = new FileStream(path, filemode, FileAccess.Write))
                {
                    StreamWriter sw = new StreamWriter(fs);//建立寫入檔案串流器
                    sw.WriteLine(line);                      //寫入日誌訊息
                    sw.Close();                            //關閉檔案
                    fs.Close();
                }
            }
        }
       /// <summary>
       /// 讀取文字檔一行
       /// </summary>
       /// <param name="path">檔案路徑</param>
       /// <returns></returns>
       public string ReadLine(string path)
        {
            string line = "";
            lock (fileLock)
            {
                /// <summary>
                /// 檢查資料夾確認存在
                /// </summary>
                CheckDirectoryExist(path);
                // A missing file gives an empty string instead of an exception.
                if (!File.Exists(path))
                    return "";
                using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
                {
                    StreamReader sr = new StreamReader(fs);//建立讀取檔案串流器
                    // Only the first line is returned; an empty file gives null.
                    line = sr.ReadLine();
                    sr.Close();                            //關閉檔案
                    fs.Close();
                }
            }
            return line;
        }
        /// <summary>
        /// 寫入log訊息結構
        /// </summary>
        /// <param name="logModel">log紀錄字串</param>
        /// <param name="path">檔案路徑</param>
        public void WriteLog(LogModel logModel,string path)
        {
            lock (fileLock)
            {
                /// <summary>
                /// 檢查資料夾確認存在
                /// </summary>
                CheckDirectoryExist(path);
                using (FileStream fs = new FileStream(path, FileMode.Append, FileAccess.Write))
                {
                 StreamWriter sw = new StreamWriter(fs);//建立寫入檔案串流器
                 sw.WriteLine(logModel.LogTime+"|"+(int)logModel.MsgType+"|"+logModel.LogMsg);                      //寫入日誌訊息
                 sw.Close();                            //關閉檔案
                 fs.Close();
                }
            }
        }
        /// <summary>
        /// 讀取log訊息結構
        /// </summary>
        /// <param name="path">檔案路徑</param>
        /// <returns></returns>
        public List<LogModel> ReadLog(string path)
        {
            List<LogModel> logList = new List<LogModel>();
            lock (fileLock)
            {
                /// <summary>
                /// 檢查資料夾確認存在
                /// </summary>
                CheckDirectoryExist(path);
                // Unlike ReadLine, a missing file is not checked for, so FileMode.Open throws.
                using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
                {
                    StreamReader sr = new StreamReader(fs);//建立讀取檔案串流器
                    while (true)
                    {
                        string line = sr.ReadLine();
                        if (line == null)
                            break;
                        LogModel instlog = new LogModel();
                        // The whole raw line, separators included, goes into LogMsg; LogTime and
                        // MsgType keep their defaults and are not parsed back.
                        instlog.LogMsg += line;
                        logList.Add(instlog);
                    }
                    sr.Close();                            //關閉檔案
                    fs.Close();
                }
            }
            return logList;
        }
        /// <summary>
        /// 寫入日誌訊息(目錄預設為當前目錄)
        /// </summary>
        /// <param name="logModel"></param>
        public void WriteLog(LogModel logModel)
        {
            // The path is relative to the working directory, so a new file is used each day.
            WriteLog(logModel, "./"+DateTime.Now.ToString("yyyyMMdd")+".log");
        }
        /// <summary>
        /// 記錄日誌及錯誤訊息
        /// </summary>
        /// <param name="log">訊息</param>
        public void WriteLog(string log)
        {
            // LogTime here holds the eight-digit date, while the LogModel constructor with
            // arguments stores the time of day instead.
            LogModel _loginst = new LogModel() { 
                LogTime = int.Parse(DateTime.Now.ToString("yyyyMMdd")),
                LogMsg = log,
                MsgType = LORDELIX.FC.Menu.MsgType.message
            };
            WriteLog(_loginst, "./" + DateTime.Now.ToString("yyyyMMdd") + ".log");
        }
        public void WriteLog(Exception ex)
        {
            LogModel _loginst = new LogModel()
            {
                LogTime = int.Parse(DateTime.Now.ToString("yyyyMMdd")),
                LogMsg = ex.Message,
                MsgType = LORDELIX.FC.Menu.MsgType.error
            };
            WriteLog(_loginst, "./" + DateTime.Now.ToString("yyyyMMdd") + ".log");
        }
        /// <summary>
        /// 建立資料夾
        /// </summary>
        /// <param name="filepath"></param>
        private void CheckDirectoryExist(string filepath)
        {
            // A bare file name gives an empty directory name, so nothing is created; "./x.log"
            // gives ".", which already exists.
            string dirPath = Path.GetDirectoryName(filepath);
            if (!string.IsNullOrEmpty(dirPath) && !Directory.Exists(dirPath))
            {
                Directory.CreateDirectory(dirPath);
            }
        }
    }
}
