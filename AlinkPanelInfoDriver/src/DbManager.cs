/*
 * Runs SQL against one of two Access database files through the ACE OLE DB provider and maps the
 * results onto plain objects by column name. Each public Execute method records which file to use,
 * opens a fresh connection, runs the command through ExecuteSql and closes the connection in a
 * finally block. Rows are mapped by matching each column alias to a public property of the same
 * name; Null columns and columns with no matching property are skipped. Parameters arrive as
 * DbParameter objects and are turned into OleDb parameters just before execution.
 */
using ServiceStack;
using ServiceStack.Logging;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Data.OleDb;
using Rps.PanelInfoDriver;

namespace AlinkPanelInfoDriver
{
    public class DbManager
    {
        private readonly string _connectionString;
        private readonly string _connectionSystemDbString;
        /// <summary>
        /// Connection and command of the call in progress; they are shared by every call on the
        /// instance, and each Execute call replaces both.
        /// </summary>
        private OleDbConnection _connection;
        private OleDbCommand _command;

        private static readonly ILog Log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Selects the file that Open connects to; each public Execute method sets it before
        /// calling Open.
        /// </summary>
        private DatabaseAlias _currentdatabasealias = DatabaseAlias.ClientDatabase;
        public DbManager(string pathToDatabases, string password)
        {
            // Both files live in the same folder and are opened with the same password.
            _connectionString = @"Provider=Microsoft.ACE.OLEDB.12.0;Data Source={0};Jet OLEDB:Database Password={1}".Fmt(
                Path.Combine(pathToDatabases, "ClientData.mdb"), password);

            _connectionSystemDbString = @"Provider=Microsoft.ACE.OLEDB.12.0;Data Source={0};Jet OLEDB:Database Password={1}".Fmt(
                Path.Combine(pathToDatabases, "System.mdb"), password);
        }

        private void Open()
        {
            // The open is written at Info level, but only when debug logging is enabled.
            if (Log.IsDebugEnabled)
            {
                if (_currentdatabasealias == DatabaseAlias.ClientDatabase)
                {
                    Log.Info("Open(database:{0})".Fmt("ClientData.mdb"));
                }
                else
                {
                    Log.Info("Open(database:{0})".Fmt("System.mdb"));
                }
                
            }
            try
            {
                if (_currentdatabasealias == DatabaseAlias.ClientDatabase)
                {
                    _connection = new OleDbConnection(_connectionString);
                }
                else
                {
                    _connection = new OleDbConnection(_connectionSystemDbString);
                }
                
                _connection.Open();
            }
            catch (Exception ex)
            {
                // Open is called before the callers' try blocks, so this close is the only cleanup
                // when opening fails.
                Log.Error("Open connection to database failed", ex);
                Close();
                throw;
            }
        }

        private void Close()
        {
            Log.Info("Close");
            // The connection is closed but kept in the field; the next Open replaces it.
            if (_connection != null)
            {
                _connection.Close();
            }
        }

        private object ExecuteSql(string sql, ExecuteType executeType, IEnumerable<DbParameter> parameters)
        {
            // Materialised once, so the parameters can be both logged and added without
            // enumerating the source twice.
            var parameterList = parameters.ToList();

            // The cross-file prefix carries the database password, which is kept out of the log.
            Log.Info("ExecuteSql(sql:{0}, executeType:{1})".Fmt(Regex.Replace(sql, @"pwd=[^\]]*", "pwd=****"), executeType));
            if (Log.IsDebugEnabled && parameterList.Count > 0)
            {
                var debugParameters = new StringBuilder("parameters: ");
                foreach (DbParameter x in parameterList)
                {
                    debugParameters.AppendLine("{0}={1} ".Fmt(x.Name, x.Value));
                }
                Log.Debug(debugParameters.ToString());
            }
            object returnValue = null;

            // With no open connection nothing runs and null is returned; the Execute methods call
            // Open first.
            if (_connection != null && _connection.State == ConnectionState.Open)
            {
                if (Log.IsDebugEnabled)
                {
                    Log.Debug("Building command");
                }
                _command = new OleDbCommand(sql, _connection) {CommandType = CommandType.Text};

                if (Log.IsDebugEnabled)
                {
                    Log.Debug("Building Parameters");
                }
                if (parameters != null)
                {
                    _command.Parameters.Clear();
                    foreach (var parameter in parameterList)
                    {
                        var dbParameter = new OleDbParameter
                        {
                            ParameterName = "@"+parameter.Name,
                            Direction = parameter.Direction,
                            // A provider takes DBNull, not null, for a missing value.
                            Value = parameter.Value ?? DBNull.Value,
                            
                        };
                        _command.Parameters.Add(dbParameter);
                    }
                }

                if (Log.IsDebugEnabled)
                {
                    Log.Debug("Executing command");
                }

                switch (executeType)
                {
                    case ExecuteType.ExecuteReader:
                        // The reader stays tied to the open connection, so callers must finish
                        // reading it before Close.
                        returnValue = _command.ExecuteReader();
                        break;

                    case ExecuteType.ExecuteNonQuery:
                        returnValue = _command.ExecuteNonQuery();
                        break;

                    case ExecuteType.ExecuteScalar:
                        returnValue = _command.ExecuteScalar();
                        break;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Returns a new T with only the first row's non-Null columns copied in; when there is no
        /// row, T is returned as constructed.
        /// </summary>
        public T ExecuteSingle<T>(string sql, DatabaseAlias databasealias = DatabaseAlias.ClientDatabase) where T: new() 
        {
            return ExecuteSingle<T>(sql, new List<DbParameter>(), databasealias);
        }

        public T ExecuteSingle<T>(string sql, List<DbParameter> parameters, DatabaseAlias databasealias = DatabaseAlias.ClientDatabase) where T : new()
        {
            Log.Info("ExecuteSingle");

            _currentdatabasealias = databasealias;
            Open();
            IDataReader reader = null;
            try
            {
                reader = (IDataReader)ExecuteSql(sql, ExecuteType.ExecuteReader, parameters);

                var returnedValue = new T();

                // Only the first row is read; any further rows are ignored.
                if (reader.Read())
                {
                    for (var i = 0; i < reader.FieldCount; i++)
                    {
                        if (reader.GetValue(i) != DBNull.Value)
                        {
                            // GetProperty matches the column alias to a public property name
                            // exactly, including case. SetValue needs the value's runtime type to
                            // fit the property, so a type mismatch throws.
                            var prop = typeof(T).GetProperty(reader.GetName(i));
                            if (prop != null)
                            {
                                prop.SetValue(returnedValue, reader.GetValue(i), null);
                            }
                        }
                    }
                }
                return returnedValue;
            }
            finally
            {
                // The reader is closed before the connection, and both closes happen even when
                // mapping throws.
                reader?.Close();
                Close();
            }
        }

        /// <summary>
        /// Returns the affected row count reported by the provider.
        /// </summary>
        public int ExecuteNonQuery(string sql, List<DbParameter> parameters, DatabaseAlias databasealias = DatabaseAlias.ClientDatabase)
        {
            Log.Info("ExecuteNonQuery");

            _currentdatabasealias = databasealias;
            Open();
            try
            {
                return (int)ExecuteSql(sql, ExecuteType.ExecuteNonQuery, parameters);
            }
            finally
            {
                Close();
            }
        }

        public List<T> ExecuteList<T>(string sql, DatabaseAlias databasealias = DatabaseAlias.ClientDatabase) where T: new()
        {
            return ExecuteList<T>(sql, new List<DbParameter>(), databasealias);
        }

        /// <summary>
        /// Maps every row the same way ExecuteSingle maps the first, creating one new T per row,
        /// and returns an empty list when the query finds nothing.
        /// </summary>
        public List<T> ExecuteList<T>(string sql, List<DbParameter> parameters, DatabaseAlias databasealias = DatabaseAlias.ClientDatabase) where T: new()
        {
            Log.Info("ExecuteList");
            var returnList = new List<T>();

            _currentdatabasealias = databasealias;
            Open();
            IDataReader reader = null;
            try
            {
                reader = (IDataReader)ExecuteSql(sql, ExecuteType.ExecuteReader, parameters);
                Log.Info("Obtained reader");
                while (reader.Read())
                {
                    var item = new T();
                    for (var i = 0; i < reader.FieldCount; i++)
                    {
                        if (reader.GetValue(i) != DBNull.Value)
                        {
                            var prop = typeof(T).GetProperty(reader.GetName(i));
                            if (prop != null)
                            {
                                prop.SetValue(item, reader.GetValue(i), null);
                            }
                        }
                    }
                    returnList.Add(item);
                }
                Log.Info("Read {0} rows".Fmt(returnList.Count));
            }
            finally
            {
                reader?.Close();
                reader?.Dispose();
                Close();
            }
            return returnList;
        }
    }

    /// <summary>
    /// Provider-neutral parameter description; ExecuteSql adds the @ prefix and turns a null Value
    /// into DBNull.
    /// </summary>
    public class DbParameter
    {
        public DbParameter(string paramName, ParameterDirection paramDirection, object paramValue)
        {
            Name = paramName;
            Direction = paramDirection;
            Value = paramValue;
        }
        public string Name { get; set; }
        public ParameterDirection Direction { get; set; }
        public object Value { get; set; }
    }
}
