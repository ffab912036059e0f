/*
 * Tests the SQLite and MySQL helpers and reading Excel through DataBaseFactory. The Excel tests
 * need book.xls and book.xlsx in the working folder, each with a Sheet1 headed Name and Qty and
 * two data rows, the second being pear and 5.
 */
using System;
using System.Data;
using System.IO;
using DataBase;
using DataBase.Mysql;
using DataOperator.SqlLite;
using Xunit;

namespace Tests
{
    public class SqliteHelperTests
    {
        [Fact]
        public void CreatesFileThenReadsItBack()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");
            // The two-argument constructor creates a missing file; the one-argument form throws,
            // as the second test shows.
            var db = new SqliteHelper(path, "Data Source=" + path + ";Version=3;");
            Assert.True(File.Exists(path));
            Assert.False(db.CheckTableExist("item"));
            db.ExecuteSQL("create table item(name text, qty int)");
            // ExecuteSQL returns the rows affected, 2 for this two-row insert.
            Assert.Equal(2, db.ExecuteSQL("insert into item values('a', 1), ('b', 2)"));
            Assert.True(db.Close());

            var reopened = new SqliteHelper(path, "Data Source=" + path + ";Version=3;");
            // The name is trimmed, so " item " still finds the table.
            Assert.True(reopened.CheckTableExist(" item "));
            Assert.Equal(2, reopened.getRowCount("select count(*) from item"));
            DataSet ds = reopened.GetDataset("select name from item where qty = 2");
            Assert.Equal("b", ds.Tables[0].Rows[0][0]);
            reopened.Close();
        }

        [Fact]
        public void RejectsWrongArgumentsAndBadSql()
        {
            Assert.Throws<Exception>(() => new SqliteHelper("only-a-path.db"));
            var db = new SqliteHelper(":memory:", "Data Source=:memory:");
            // Bad SQL comes back as a plain Exception whose message holds the statement.
            var ex = Assert.Throws<Exception>(() => db.ExecuteSQL("insert into nowhere values(1)"));
            Assert.Contains("insert into nowhere values(1)", ex.Message);
        }
    }

    public class MysqlHelperTests
    {
        [Fact]
        public void QueriesTheConnectionsSchema()
        {
            // A MysqlHelper without a connection string throws.
            Assert.Throws<Exception>(() => new MysqlHelper());
            var db = new MysqlHelper(Aliexpress.bll.SqliteBusiness.instance().getLinkDB());
            string email = Guid.NewGuid() + "@test.example";
            Assert.Equal(1, db.ExecuteSQL("insert into priv_mode(email, modename) values('" + email + "', 'm')"));
            Assert.Equal("m", db.GetDataset("select modename from priv_mode where email='" + email + "'").Tables[0].Rows[0][0]);
            Assert.Empty(db.GetDataTable("select * from userinfo where email='" + email + "'").Rows);
            Assert.True(db.CheckTableExist("priv_mode"));
            // TABLES, which lives in information_schema, must not be found: the lookup covers the
            // connection's own database.
            Assert.False(db.CheckTableExist("TABLES"));
            Assert.True(db.Close());
        }
    }

    public class ExcelTests
    {
        [Theory]
        [InlineData(DataBaseType.Excel2003, "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=book.xls;Extended Properties='Excel 8.0;HDR=Yes'")]
        [InlineData(DataBaseType.Excel2007, "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=book.xlsx;Extended Properties='Excel 12.0;HDR=Yes'")]
        public void ReadsTheSheet(DataBaseType type, string connstring)
        {
            DataTable table = DataBaseFactory.CreateFactory(type, connstring).GetDataBase("select * from [Sheet1$]").Tables[0];
            Assert.Equal("Name", table.Columns[0].ColumnName);
            Assert.Equal(2, table.Rows.Count);
            // Rows[1] is the second data row, since the header row supplied the column names.
            Assert.Equal("pear", table.Rows[1]["Name"]);
            Assert.Equal("5", table.Rows[1]["Qty"].ToString());
        }

        [Fact]
        public void FailedQueryThrows()
        {
            var helper = DataBaseFactory.CreateFactory(DataBaseType.Excel2003, "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=book.xls;Extended Properties='Excel 8.0;HDR=Yes'");
            // An absent sheet makes GetDataBase throw a plain Exception.
            Assert.Throws<Exception>(() => helper.GetDataBase("select * from [Sheet9$]"));
        }

        [Fact]
        public void OtherTypeGivesNull()
        {
            // A non-Excel type, here MySQL, gives null.
            Assert.Null(DataBaseFactory.CreateFactory(DataBaseType.MySQL, "server=127.0.0.1"));
        }
    }
}
