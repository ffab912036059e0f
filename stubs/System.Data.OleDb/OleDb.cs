// Stand-in for System.Data.OleDb with the Jet/ACE Excel providers, which are Windows-only. It holds only
// what DataBase calls: OleDbConnection as an IDbConnection (State, Open, Close) and
// OleDbDataAdapter(sql, connection).Fill(DataSet). Fill reads the workbook that the connection string's
// Data Source names (.xls and .xlsx) with ExcelDataReader, and puts the sheet named in
// "select * from [Sheet1$]" into a table, its first row as the column names (HDR=Yes).
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Text.RegularExpressions;
using ExcelDataReader;

namespace System.Data.OleDb
{
    public class OleDbConnection : IDbConnection
    {
        public OleDbConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public string ConnectionString { get; set; }

        public ConnectionState State { get; private set; }

        internal string DataSource
        {
            get
            {
                var builder = new DbConnectionStringBuilder { ConnectionString = ConnectionString };
                return (string)builder["Data Source"];
            }
        }

        public void Open()
        {
            if (State == ConnectionState.Open) throw new InvalidOperationException("The connection is already open.");
            if (!File.Exists(DataSource)) throw new FileNotFoundException("Workbook not found", DataSource);
            State = ConnectionState.Open;
        }

        public void Close()
        {
            State = ConnectionState.Closed;
        }

        public void Dispose()
        {
            Close();
        }

        int IDbConnection.ConnectionTimeout { get { return 0; } }
        string IDbConnection.Database { get { return ""; } }
        IDbTransaction IDbConnection.BeginTransaction() { throw new NotSupportedException(); }
        IDbTransaction IDbConnection.BeginTransaction(IsolationLevel il) { throw new NotSupportedException(); }
        void IDbConnection.ChangeDatabase(string databaseName) { throw new NotSupportedException(); }
        /// <summary>
        /// Throws here, unlike the real OleDbConnection, which returns a new OleDbCommand.
        /// </summary>
        IDbCommand IDbConnection.CreateCommand() { throw new NotSupportedException(); }
    }

    public class OleDbDataAdapter
    {
        private readonly string selectCommandText;
        private readonly OleDbConnection connection;

        public OleDbDataAdapter(string selectCommandText, OleDbConnection selectConnection)
        {
            this.selectCommandText = selectCommandText;
            connection = selectConnection;
        }

        public int Fill(DataSet dataSet)
        {
            Match sheet = Regex.Match(selectCommandText, @"from\s+\[(.+)\$\]", RegexOptions.IgnoreCase);
            // Only "from [Sheet$]" queries are read, and HDR in the connection string is ignored:
            // the first row always names the columns, whereas the providers run the SQL and honour
            // HDR=No.
            if (!sheet.Success) throw new InvalidOperationException("Unsupported query: " + selectCommandText);
            using (FileStream stream = File.OpenRead(connection.DataSource))
            using (IExcelDataReader reader = ExcelReaderFactory.CreateReader(stream))
            {
                while (reader.Name != sheet.Groups[1].Value)
                {
                    if (!reader.NextResult()) throw new InvalidOperationException("Sheet not found: " + sheet.Groups[1].Value);
                }
                DataTable table = dataSet.Tables.Add("Table");
                if (!reader.Read()) return 0;
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    object name = reader.GetValue(i);
                    // Every column is string-typed here, whereas the providers infer column types
                    // from the cells.
                    table.Columns.Add(name == null ? "F" + (i + 1) : name.ToString());
                }
                while (reader.Read())
                {
                    DataRow row = table.Rows.Add();
                    for (int i = 0; i < table.Columns.Count; i++)
                        row[i] = reader.GetValue(i) ?? DBNull.Value;
                }
                return table.Rows.Count;
            }
        }
    }
}
