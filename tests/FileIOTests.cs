/*
 * Tests logging to files through LocalLog, logging to the database through DataBaseLog, and JSON
 * round trips of a DataContract type.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using BELMEZA.FileIO;
using LORDELIX.FC.Menu;
using Xunit;

namespace Tests
{
    public class LocalLogTests
    {
        static string TempFile()
        {
            // A new GUID folder each call, so neither the file nor its folder exists yet.
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "a.log");
        }

        [Fact]
        public void WriteLogAppendsLines()
        {
            string path = TempFile();
            LocalLog.Instrance.WriteLog(new LogModel { LogTime = 20240105, MsgType = MsgType.elog, LogMsg = "first" }, path);
            LocalLog.Instrance.WriteLog(new LogModel(MsgType.error, "second"), path);
            var lines = LocalLog.Instrance.ReadLog(path).Select(m => m.LogMsg).ToList();
            Assert.Equal(2, lines.Count);
            // Each line reads LogTime|type number|LogMsg, and ReadLog returns whole lines in
            // LogMsg, so elog gives 20240105|2|first.
            Assert.Equal("20240105|2|first", lines[0]);
            // The two-argument LogModel is stamped with today's date, so only the tail is fixed.
            Assert.EndsWith("|1|second", lines[1]);

            string marker = Guid.NewGuid().ToString();
            // Without a path, entries go to ./yyyyMMdd.log: a string as type 0, an exception as
            // type 1 with its message.
            LocalLog.Instrance.WriteLog("text " + marker);
            LocalLog.Instrance.WriteLog(new InvalidOperationException("boom " + marker));
            var today = LocalLog.Instrance.ReadLog("./" + DateTime.Now.ToString("yyyyMMdd") + ".log").Select(m => m.LogMsg);
            Assert.Contains(DateTime.Now.ToString("yyyyMMdd") + "|0|text " + marker, today);
            Assert.Contains(DateTime.Now.ToString("yyyyMMdd") + "|1|boom " + marker, today);

            // Reading a file whose folder is missing throws an IOException.
            Assert.ThrowsAny<IOException>(() => LocalLog.Instrance.ReadLog(TempFile()));
        }

        [Fact]
        public void WriteLineKeepsOnlyTheLastLine()
        {
            string path = TempFile();
            // ReadLine gives "" for a missing file, and WriteLine replaces the file's content
            // instead of appending.
            Assert.Equal("", LocalLog.Instrance.ReadLine(path));
            LocalLog.Instrance.WriteLine("one", path);
            LocalLog.Instrance.WriteLine("two", path);
            Assert.Equal("two", LocalLog.Instrance.ReadLine(path));
            Assert.Equal(new[] { "two" }, File.ReadAllLines(path));
        }
    }

    public class DataBaseLogTests
    {
        [Fact]
        public void SavedLogComesBackForItsDay()
        {
            string msg = "it's " + Guid.NewGuid();
            DataBaseLog.Instrance.SaveLog(new LogModel(MsgType.error, msg));
            // GetLog takes the day as a yyyyMMdd number, such as 20240105, and returns only that
            // day's entries.
            var found = DataBaseLog.Instrance.GetLog(int.Parse(DateTime.Now.ToString("yyyyMMdd"))).Single(m => m.LogMsg == msg);
            Assert.Equal(MsgType.error, found.MsgType);
            Assert.Empty(DataBaseLog.Instrance.GetLog(19990101));
        }
    }

    [DataContract]
    public class Product
    {
        [DataMember] public string Name { get; set; }
        [DataMember] public int Qty { get; set; }
    }

    public class JsonTests
    {
        [Fact]
        public void RoundTrip()
        {
            string text = JSON.stringify(new Product { Name = "茶 \"green\"", Qty = 3 });
            // Inner quotes are escaped while the Chinese character stays as is, and members follow
            // declaration order.
            Assert.Equal("{\"Name\":\"茶 \\\"green\\\"\",\"Qty\":3}", text);
            Product back = JSON.parse<Product>(text);
            Assert.Equal("茶 \"green\"", back.Name);
            Assert.Equal(3, back.Qty);
        }
    }
}
