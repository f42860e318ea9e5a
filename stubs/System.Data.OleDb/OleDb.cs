// Stand-in for System.Data.OleDb with the Access (ACE) provider, which exists only on Windows.
// It opens the file named by "Data Source" as a SQLite database and runs the given SQL as it is,
// doing only what Access does and SQLite does not: the cross-file prefix
// [;database=<file>;pwd=<password>]. reads from that file (attached), switch(condition, value, ...)
// becomes a CASE, and whole numbers come back as Int32, as Access's Long Integer does.
// The database password is not checked.
using System.Collections.Generic;
using System.Data.Common;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace System.Data.OleDb
{
    public sealed class OleDbConnection : IDisposable
    {
        private readonly SqliteConnection _connection;

        public OleDbConnection(string connectionString)
        {
            var builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
            var file = LocalPath((string)builder["Data Source"]);
            _connection = new SqliteConnection(new SqliteConnectionStringBuilder
            {
                DataSource = file,
                Mode = SqliteOpenMode.ReadWrite,
                Pooling = false
            }.ToString());
        }

        public ConnectionState State
        {
            get { return _connection.State; }
        }

        internal SqliteConnection Inner
        {
            get { return _connection; }
        }

        public void Open()
        {
            _connection.Open();
        }

        public void Close()
        {
            _connection.Close();
        }

        public void Dispose()
        {
            _connection.Dispose();
        }

        internal static string LocalPath(string path)
        {
            return path.Replace('\\', IO.Path.DirectorySeparatorChar);
        }
    }

    public sealed class OleDbParameter
    {
        public string ParameterName { get; set; }
        public ParameterDirection Direction { get; set; }
        public object Value { get; set; }
    }

    public sealed class OleDbParameterCollection
    {
        private readonly List<OleDbParameter> _parameters = new List<OleDbParameter>();

        public void Clear()
        {
            _parameters.Clear();
        }

        public OleDbParameter Add(OleDbParameter parameter)
        {
            _parameters.Add(parameter);
            return parameter;
        }

        internal IEnumerable<OleDbParameter> Items
        {
            get { return _parameters; }
        }
    }

    public sealed class OleDbCommand : IDisposable
    {
        private static readonly Regex OtherFile = new Regex(@"\[;database=([^;\]]+)(;pwd=[^\]]*)?\]\.", RegexOptions.IgnoreCase);
        private static readonly Regex Switch = new Regex(@"\bswitch\s*\(", RegexOptions.IgnoreCase);

        private readonly string _sql;
        private readonly OleDbConnection _connection;

        public OleDbCommand(string sql, OleDbConnection connection)
        {
            _sql = sql;
            _connection = connection;
            Parameters = new OleDbParameterCollection();
        }

        /// <summary>
        /// CommandType is stored but Prepare never reads it, so the text always runs as plain SQL.
        /// The real OleDbCommand treats the text as a stored procedure or table name when this is
        /// set.
        /// </summary>
        public CommandType CommandType { get; set; }

        public OleDbParameterCollection Parameters { get; private set; }

        /// <summary>
        /// Reads all rows at once; whole numbers come back as Int32.
        /// </summary>
        public IDataReader ExecuteReader()
        {
            // The real OleDbDataReader streams rows from the provider. This one buffers the whole
            // result in a DataTable first, so the SQLite reader and command are already closed
            // when the caller starts reading.
            var table = new DataTable();
            using (var command = Prepare())
            using (var reader = command.ExecuteReader())
            {
                for (var i = 0; i < reader.FieldCount; i++)
                {
                    table.Columns.Add(reader.GetName(i), typeof(object));
                }
                while (reader.Read())
                {
                    var values = new object[reader.FieldCount];
                    reader.GetValues(values);
                    for (var i = 0; i < values.Length; i++)
                    {
                        if (values[i] is long)
                        {
                            values[i] = checked((int)(long)values[i]);
                        }
                    }
                    table.Rows.Add(values);
                }
            }
            return table.CreateDataReader();
        }

        public int ExecuteNonQuery()
        {
            using (var command = Prepare())
            {
                return command.ExecuteNonQuery();
            }
        }

        public object ExecuteScalar()
        {
            using (var command = Prepare())
            {
                var value = command.ExecuteScalar();
                return value is long ? checked((int)(long)value) : value;
            }
        }

        public void Dispose()
        {
        }

        private SqliteCommand Prepare()
        {
            var sql = OtherFile.Replace(_sql, match => Attach(OleDbConnection.LocalPath(match.Groups[1].Value)) + ".");
            sql = ReplaceSwitch(sql);
            var command = _connection.Inner.CreateCommand();
            command.CommandText = sql;
            foreach (var parameter in Parameters.Items)
            {
                // Parameters bind by name here. The real OleDb provider binds text commands by
                // position to ? placeholders and ignores the names. Direction is ignored too, so
                // output parameters never receive a value, unlike the real class.
                command.Parameters.AddWithValue(parameter.ParameterName, parameter.Value);
            }
            return command;
        }

        /// <summary>
        /// Attaches another database file once per connection and gives its schema name.
        /// </summary>
        private string Attach(string file)
        {
            var name = "file" + (uint)file.GetHashCode();
            using (var check = _connection.Inner.CreateCommand())
            {
                check.CommandText = "SELECT COUNT(*) FROM pragma_database_list WHERE name = @name";
                check.Parameters.AddWithValue("@name", name);
                if ((long)check.ExecuteScalar() > 0)
                {
                    return name;
                }
            }
            using (var attach = _connection.Inner.CreateCommand())
            {
                attach.CommandText = "ATTACH DATABASE @file AS " + name;
                attach.Parameters.AddWithValue("@file", file);
                attach.ExecuteNonQuery();
            }
            return name;
        }

        /// <summary>
        /// switch(c1, v1, c2, v2, ...) becomes CASE WHEN c1 THEN v1 WHEN c2 THEN v2 ... END.
        /// </summary>
        private static string ReplaceSwitch(string sql)
        {
            Match match;
            while ((match = Switch.Match(sql)).Success)
            {
                var start = match.Index + match.Length;
                var arguments = new List<string>();
                var depth = 0;
                var quoted = false;
                var argumentStart = start;
                var end = start;
                for (; end < sql.Length; end++)
                {
                    var c = sql[end];
                    if (c == '\'') quoted = !quoted;
                    if (quoted) continue;
                    if (c == '(') depth++;
                    else if (c == ')' && depth-- == 0) break;
                    else if (c == ',' && depth == 0)
                    {
                        arguments.Add(sql.Substring(argumentStart, end - argumentStart));
                        argumentStart = end + 1;
                    }
                }
                arguments.Add(sql.Substring(argumentStart, end - argumentStart));
                var caseExpression = new StringBuilder("CASE");
                for (var i = 0; i + 1 < arguments.Count; i += 2)
                {
                    caseExpression.Append(" WHEN ").Append(arguments[i].Trim()).Append(" THEN ").Append(arguments[i + 1].Trim());
                }
                caseExpression.Append(" END");
                sql = sql.Substring(0, match.Index) + caseExpression + sql.Substring(end + 1);
            }
            return sql;
        }
    }
}
