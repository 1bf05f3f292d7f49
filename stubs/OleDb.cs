// Stand-in for the Jet OLE DB provider (Provider=Microsoft.Jet.OLEDB.4.0), which exists only on
// Windows. It holds just the System.Data.OleDb members this tool calls and hands the SQL on to
// SQLite through Mono.Data.Sqlite: off Windows a .pad file is a SQLite database.
using System.Data.Common;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public class OleDbConnection : IDisposable
    {
        internal readonly SqliteConnection Sqlite;

        public OleDbConnection(string connectionString)
        {
            var jet = new DbConnectionStringBuilder { ConnectionString = connectionString };
            var sqlite = new SqliteConnectionStringBuilder { FailIfMissing = true };
            // Only Data Source is read, and Provider and every other key are ignored, unlike the
            // real class, which loads the OLE DB provider the string names.
            sqlite.DataSource = jet["Data Source"].ToString().Replace('\\', Path.DirectorySeparatorChar);
            Sqlite = new SqliteConnection(sqlite.ToString());
        }

        public void Open() { Sqlite.Open(); }

        public void Close() { Sqlite.Close(); }

        public void Dispose() { Sqlite.Dispose(); }
    }

    public class OleDbCommand : IDisposable
    {
        readonly SqliteCommand command;

        public OleDbCommand(string cmdText, OleDbConnection connection)
        {
            command = new SqliteCommand(cmdText, connection.Sqlite);
        }

        public OleDbDataReader ExecuteReader() { return new OleDbDataReader(command.ExecuteReader()); }

        public OleDbDataReader ExecuteReader(CommandBehavior behavior) { return new OleDbDataReader(command.ExecuteReader(behavior)); }

        public void Dispose() { command.Dispose(); }
    }

    public class OleDbDataReader : IDisposable
    {
        readonly SqliteDataReader reader;

        internal OleDbDataReader(SqliteDataReader reader) { this.reader = reader; }

        public bool HasRows { get { return reader.HasRows; } }

        public bool Read() { return reader.Read(); }

        public object this[string name] { get { return reader[name]; } }

        public void Close() { reader.Close(); }

        public void Dispose() { reader.Dispose(); }
    }

    public class OleDbDataAdapter : IDisposable
    {
        readonly SqliteDataAdapter adapter;

        public OleDbDataAdapter(string selectCommandText, OleDbConnection selectConnection)
        {
            adapter = new SqliteDataAdapter(selectCommandText, selectConnection.Sqlite);
        }

        public int Fill(DataTable dataTable) { return adapter.Fill(dataTable); }

        public void Dispose() { adapter.Dispose(); }
    }
}
