// Stand-in for SQL Server (stubs/): an ADO.NET provider that hands every command on to SQLite through
// Mono's Mono.Data.Sqlite (found through DbProviderFactories by its invariant name "Mono.Data.Sqlite").
// It makes a new database from the schema file on first use and translates only the T-SQL that the
// project uses and SQLite lacks. Register it in the config as invariant "SqlServerStandIn".
// Connection string: "Data Source=<file>;Schema=<schema.sql>" (relative paths start at the app folder).
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace SqlServerStandIn
{
    /// <summary>
    /// Passes ADO.NET calls through to SQLite from the Mono.Data.Sqlite provider, so code written
    /// for SQL Server runs against a local file. The factory hands out a connection and a command
    /// that wrap SQLite ones. The command keeps its T-SQL text and, on each execution, runs it
    /// through Translator and turns DateTime parameters into text before the inner SQLite command
    /// runs it. Opening a connection creates the folder and the database file. When the file is new
    /// or empty and a Schema key is given, it also runs the translated schema, all under one lock
    /// shared by every connection.
    /// </summary>
    public sealed class SqlServerStandInFactory : DbProviderFactory
    {
        public static readonly SqlServerStandInFactory Instance = new SqlServerStandInFactory();

        internal static readonly DbProviderFactory Sqlite = DbProviderFactories.GetFactory("Mono.Data.Sqlite");

        public override DbConnection CreateConnection() { return new StandInConnection(); }
        public override DbCommand CreateCommand() { return new StandInCommand(); }
        public override DbParameter CreateParameter() { return Sqlite.CreateParameter(); }
    }

    public sealed class StandInConnection : DbConnection
    {
        private static readonly object SchemaLock = new object();
        private readonly DbConnection inner = SqlServerStandInFactory.Sqlite.CreateConnection();
        private string connectionString = "";

        internal DbConnection Inner { get { return inner; } }

        public override string ConnectionString
        {
            get { return connectionString; }
            set { connectionString = value ?? ""; }
        }
        public override string Database { get { return inner.Database; } }
        public override string DataSource { get { return inner.DataSource; } }
        public override string ServerVersion { get { return inner.ServerVersion; } }
        public override ConnectionState State { get { return inner.State; } }
        public override void ChangeDatabase(string databaseName) { inner.ChangeDatabase(databaseName); }
        public override void Close() { inner.Close(); }
        /// <summary>
        /// The requested isolation level is dropped and SQLite's default transaction is started,
        /// unlike SqlConnection, which begins the transaction at the level asked for.
        /// </summary>
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) { return inner.BeginTransaction(); }
        protected override DbCommand CreateDbCommand() { return new StandInCommand { Connection = this }; }
        protected override void Dispose(bool disposing) { if (disposing) inner.Dispose(); base.Dispose(disposing); }

        public override void Open()
        {
            var builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
            // Only Data Source and Schema are read here; other keys that SqlConnection honours,
            // such as Initial Catalog or timeouts, have no effect.
            string file = Resolve(Convert.ToString(builder["Data Source"]));
            string schema = builder.ContainsKey("Schema") ? Resolve(Convert.ToString(builder["Schema"])) : null;
            lock (SchemaLock)
            {
                bool isNew = !File.Exists(file) || new FileInfo(file).Length == 0;
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
                inner.ConnectionString = "Data Source=" + file + ";Version=3;DateTimeFormat=ISO8601;BinaryGUID=False";
                inner.Open();
                using (DbCommand pragma = inner.CreateCommand())
                {
                    pragma.CommandText = "PRAGMA busy_timeout = 10000;";
                    pragma.ExecuteNonQuery();
                }
                if (isNew && schema != null)
                {
                    CreateSchema(File.ReadAllText(schema));
                }
            }
        }

        private static string Resolve(string path)
        {
            object dataDirectory = AppDomain.CurrentDomain.GetData("DataDirectory");
            path = path.Replace("|DataDirectory|", dataDirectory == null ? AppDomain.CurrentDomain.BaseDirectory : dataDirectory + "/");
            return Path.IsPathRooted(path) ? path : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path);
        }

        /// <summary>Runs the T-SQL schema: INT IDENTITY becomes an autoincrement key, text compares as SQL Server's
        /// case-insensitive collation, and '' written into a DATETIME reads back as 1900-01-01 00:00:00.000.</summary>
        private void CreateSchema(string tsql)
        {
            string sql = Translator.Translate(tsql);
            sql = Regex.Replace(sql, @"\bINT\s+IDENTITY\s*(\(\s*\d+\s*,\s*\d+\s*\))?(\s+PRIMARY\s+KEY)?", "INTEGER PRIMARY KEY AUTOINCREMENT", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"\b(N?VARCHAR|N?CHAR)\s*\(\s*(\d+|MAX)\s*\)", "$1 COLLATE NOCASE", RegexOptions.IgnoreCase);
            var triggers = new StringBuilder();
            foreach (Match table in Regex.Matches(sql, @"CREATE\s+TABLE\s+\[?(\w+)\]?\s*\((.*?)\);", RegexOptions.IgnoreCase | RegexOptions.Singleline))
            {
                foreach (Match column in Regex.Matches(table.Groups[2].Value, @"\[?(\w+)\]?\s+DATETIME\b", RegexOptions.IgnoreCase))
                {
                    const string Trigger = "CREATE TRIGGER [{0}_{1}_{2}] AFTER {2} ON [{0}] WHEN NEW.[{1}] = '' BEGIN UPDATE [{0}] SET [{1}] = '1900-01-01 00:00:00.000' WHERE rowid = NEW.rowid; END;\n";
                    triggers.AppendFormat(Trigger, table.Groups[1].Value, column.Groups[1].Value, "INSERT");
                    triggers.AppendFormat(Trigger, table.Groups[1].Value, column.Groups[1].Value, "UPDATE");
                }
            }
            using (DbTransaction transaction = inner.BeginTransaction())
            using (DbCommand command = inner.CreateCommand())
            {
                command.Transaction = transaction;
                command.CommandText = sql + "\n" + triggers;
                command.ExecuteNonQuery();
                transaction.Commit();
            }
        }
    }

    public sealed class StandInCommand : DbCommand
    {
        private readonly DbCommand inner = SqlServerStandInFactory.Sqlite.CreateCommand();
        private StandInConnection connection;

        public override string CommandText { get; set; }
        public override int CommandTimeout { get { return inner.CommandTimeout; } set { inner.CommandTimeout = value; } }
        public override CommandType CommandType { get { return inner.CommandType; } set { inner.CommandType = value; } }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get { return inner.UpdatedRowSource; } set { inner.UpdatedRowSource = value; } }
        protected override DbParameterCollection DbParameterCollection { get { return inner.Parameters; } }
        protected override DbTransaction DbTransaction { get { return inner.Transaction; } set { inner.Transaction = value; } }

        protected override DbConnection DbConnection
        {
            get { return connection; }
            set { connection = (StandInConnection)value; inner.Connection = connection == null ? null : connection.Inner; }
        }

        public override void Cancel() { inner.Cancel(); }
        /// <summary>
        /// Does nothing, whereas SqlCommand.Prepare prepares the statement on the server; here the
        /// text is translated only when the command runs.
        /// </summary>
        public override void Prepare() { }
        protected override DbParameter CreateDbParameter() { return inner.CreateParameter(); }

        public override int ExecuteNonQuery() { Ready(); return inner.ExecuteNonQuery(); }
        public override object ExecuteScalar() { Ready(); return inner.ExecuteScalar(); }
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) { Ready(); return inner.ExecuteReader(behavior); }

        /// <summary>Translates the text and writes dates as SQL Server's text form, which sorts and compares as dates do.</summary>
        private void Ready()
        {
            inner.CommandText = Translator.Translate(CommandText);
            foreach (DbParameter parameter in inner.Parameters)
            {
                if (parameter.Value is DateTime)
                {
                    parameter.DbType = DbType.String;
                    // Dates reach SQLite as text to the millisecond, where SqlClient would send a
                    // typed datetime value.
                    parameter.Value = ((DateTime)parameter.Value).ToString("yyyy-MM-dd HH:mm:ss.fff");
                }
            }
        }
    }

    /// <summary>T-SQL to SQLite, for only what the project's SQL uses.</summary>
    public static class Translator
    {
        private const string Now = "strftime('%Y-%m-%d %H:%M:%f','now','localtime')";
        private const RegexOptions Options = RegexOptions.IgnoreCase;

        public static string Translate(string sql)
        {
            sql = Regex.Replace(sql, @"\[dbo\]\.", "", Options);
            sql = Regex.Replace(sql, @"\bN'", "'");
            sql = Regex.Replace(sql, @"\bOFFSET\s+(\d+)\s+ROWS\s+FETCH\s+NEXT\s+(\d+)\s+ROWS\s+ONLY", "LIMIT $2 OFFSET $1", Options);
            sql = Regex.Replace(sql, @"\bCONVERT\s*\(\s*nvarchar\s*,\s*([\w\.\[\]@]+)\s*,\s*112\s*\)", "strftime('%Y%m%d', $1)", Options);
            sql = Regex.Replace(sql, @"\bDATEDIFF\s*\(\s*day\s*,\s*([\w\.\[\]@]+|GETDATE\(\))\s*,\s*([\w\.\[\]@]+|GETDATE\(\))\s*\)",
                "CAST(julianday(date($2)) - julianday(date($1)) AS INTEGER)", Options);
            sql = Regex.Replace(sql, @"\bDATEDIFF\s*\(\s*minute\s*,\s*([\w\.\[\]@]+|GETDATE\(\))\s*,\s*([\w\.\[\]@]+|GETDATE\(\))\s*\)",
                "(CAST(strftime('%s', $2) AS INTEGER) / 60 - CAST(strftime('%s', $1) AS INTEGER) / 60)", Options);
            sql = Regex.Replace(sql, @"\bGETDATE\s*\(\s*\)", Now, Options);
            sql = Regex.Replace(sql, @"(\[?\w+\]?)\s*([+-])=", "$1 = $1 $2", Options);
            return Top(sql);
        }

        /// <summary>SELECT TOP n ... becomes SELECT ... LIMIT n, at the end of its own statement or sub-select.</summary>
        private static string Top(string sql)
        {
            Match top = Regex.Match(sql, @"\bSELECT\s+TOP\s*\(?\s*(\d+)\s*\)?\s", Options);
            while (top.Success)
            {
                int depth = 0, end = sql.Length;
                for (int i = top.Index + top.Length; i < sql.Length; i++)
                {
                    char c = sql[i];
                    if (c == '\'') { i = sql.IndexOf('\'', i + 1); if (i < 0) break; continue; }
                    if (c == '(') depth++;
                    else if (c == ')' && depth-- == 0) { end = i; break; }
                    else if (c == ';' && depth == 0) { end = i; break; }
                }
                sql = sql.Substring(0, top.Index) + "SELECT " + sql.Substring(top.Index + top.Length, end - top.Index - top.Length)
                    + " LIMIT " + top.Groups[1].Value + sql.Substring(end);
                top = Regex.Match(sql, @"\bSELECT\s+TOP\s*\(?\s*(\d+)\s*\)?\s", Options);
            }
            return sql;
        }
    }
}
