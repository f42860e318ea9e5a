/*
 * Reads and writes the RPS SQLite database for the RPS PanelInfoDriver. Every call opens its own
 * connection from the stored connection string and closes it when done, and values reach the SQL
 * only as named parameters, given as alternating name and value pairs. Query fills a new object
 * per row by matching column names to property names, so a SELECT's column names decide what gets
 * set. Panel summaries come from GetPanels, which joins panels to their type, filters by product
 * and an optional Guid, then attaches each panel's type and cellular records.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using CalveDor.DriverInterfaces.Model;
using Microsoft.Data.Sqlite;
using Rps.PanelInfoDriver.Interfaces;
using Rps.PanelInfoDriver.Model;
using Rps.PanelInfoDriver.RpsModel;
using PanelSummary = Rps.PanelInfoDriver.Model.PanelSummary;

namespace Rps.PanelInfoDriver
{
    /// <summary>
    /// The RPS database (schema: rps-schema.sql) over SQLite, opened from the connection string
    /// the host passes, for example "Data Source=/path/rps.db". Rows map to the model classes by
    /// column name.
    /// </summary>
    public class RpsRepository : IRpsRepository
    {
        /// <summary>
        /// The p alias must match FROM Panels p in GetPanels; p.PanelTypeId is selected so that
        /// PanelRow can pick up its panel type afterwards.
        /// </summary>
        private const string PanelColumns = @"p.Guid, p.Name, p.PanelTypeId, p.AccountNumber, p.Description, p.Address, p.City,
            p.State, p.ZipCode, p.Contact, p.RomRevision, p.ConnectionType, p.DataLockId, p.TempPassCode, p.UnattendedStatus";

        private readonly string _connectionString;

        public RpsRepository(string connectionString)
        {
            _connectionString = connectionString;
        }

        public SecurityLevelSettings GetSecurityLevelSettings(int settingId)
        {
            return Query<SecurityLevelSettings>("SELECT SettingId, SecurityLevel FROM SecurityLevelSettings WHERE SettingId = @settingId",
                "@settingId", settingId).FirstOrDefault();
        }

        public bool ValidateOperator(string username, string password, int minSecurityLevel)
        {
            // SQLite returns COUNT(*) as a 64-bit integer, which fits the long Value; more than
            // one matching operator row still validates.
            return Query<Count>(@"SELECT COUNT(*) AS Value FROM Operators
                WHERE UserName = @userName AND Password = @password AND SecurityLevel >= @minSecurityLevel",
                "@userName", username, "@password", password, "@minSecurityLevel", minSecurityLevel).Single().Value > 0;
        }

        public List<PanelSummary> GetPanelSummaries(IEnumerable<int> productIds)
        {
            // A null panelId leaves the Guid filter off.
            return GetPanels(productIds, null);
        }

        public PanelSummary GetPanelSummary(object panelId, IEnumerable<int> productIds)
        {
            // FirstOrDefault gives null both for an unknown Guid and for a panel whose product is
            // not in productIds.
            return GetPanels(productIds, panelId).FirstOrDefault();
        }

        public PanelInfo GetPanelInfo(object panelId)
        {
            // panelId is compared with p.Guid as Convert.ToString text, and ProductId comes from
            // the panel's type, not from the panel row.
            return Query<PanelInfo>(@"SELECT t.ProductId, p.PifStructureVersion, p.PifData, p.CloudId, p.CloudToken
                FROM Panels p JOIN PanelTypes t ON t.PanelTypeId = p.PanelTypeId WHERE p.Guid = @guid",
                "@guid", Convert.ToString(panelId)).FirstOrDefault();
        }

        public List<Product> GetProducts(IEnumerable<int> productIds)
        {
            var parameters = new List<object>();
            // Rows come ordered by ProductId; InList decides what happens for an empty productIds.
            var sql = "SELECT ProductId, Name, SupportsWyless, SupportsCloud FROM Products WHERE ProductId IN ({0}) ORDER BY ProductId"
                .Replace("{0}", InList(productIds, parameters));
            return Query<Product>(sql, parameters.ToArray());
        }

        public Version GetRpsVersion()
        {
            var version = Query<VersionRow>("SELECT Version FROM Version").FirstOrDefault();
            // A missing row gives null; otherwise the text must parse as a System.Version, for
            // example "2.5.1".
            return version == null ? null : new Version(version.Version);
        }

        public RpsDealer GetDealer()
        {
            // With several rows, LIMIT 1 takes whichever row SQLite returns first.
            return Query<RpsDealer>("SELECT Name, PhoneNumber, Address, Email, Website, ContactName, Logo FROM Dealer LIMIT 1").FirstOrDefault();
        }

        public void SaveDealer(RpsDealer rpsDealer)
        {
            // Replaces all dealer rows with the given one inside a transaction that is committed
            // only after both statements have run.
            using (var connection = Open())
            using (var transaction = connection.BeginTransaction())
            {
                Execute(connection, "DELETE FROM Dealer");
                // Null fields are stored as NULL through the DBNull conversion in Command.
                Execute(connection, @"INSERT INTO Dealer (Name, PhoneNumber, Address, Email, Website, ContactName, Logo)
                    VALUES (@name, @phoneNumber, @address, @email, @website, @contactName, @logo)",
                    "@name", rpsDealer.Name, "@phoneNumber", rpsDealer.PhoneNumber, "@address", rpsDealer.Address,
                    "@email", rpsDealer.Email, "@website", rpsDealer.Website, "@contactName", rpsDealer.ContactName, "@logo", rpsDealer.Logo);
                transaction.Commit();
            }
        }

        public WebServices GetCloudWebServices()
        {
            return Query<WebServices>("SELECT CloudUri FROM WebServices LIMIT 1").FirstOrDefault();
        }

        /// <summary>
        /// Panels of the given products, or the one panel with that id, with their panel type and
        /// cellular connection data.
        /// </summary>
        private List<PanelSummary> GetPanels(IEnumerable<int> productIds, object panelId)
        {
            var parameters = new List<object>();
            // productIds become @p0, @p1, ... through InList, and @guid is appended after them
            // when there is a panelId.
            var sql = "SELECT " + PanelColumns + @" FROM Panels p JOIN PanelTypes t ON t.PanelTypeId = p.PanelTypeId
                WHERE t.ProductId IN (" + InList(productIds, parameters) + ")";
            if (panelId != null)
            {
                sql += " AND p.Guid = @guid";
                // Name first, then value, the pair order Command reads.
                parameters.Add("@guid");
                parameters.Add(Convert.ToString(panelId));
            }
            var panels = Query<PanelRow>(sql + " ORDER BY p.Name", parameters.ToArray());

            // All panel types and all cellular records are read in full, whatever was selected,
            // and matched to the panels in memory.
            var panelTypes = Query<PanelTypes>("SELECT PanelTypeId, ProductId, Name, Description FROM PanelTypes")
                .ToDictionary(t => t.PanelTypeId);
            var cellular = Query<ProxyConnectionData>(
                "SELECT PanelCellularId, PanelGuid, IpAddress, Port FROM ProxyConnectionData ORDER BY PanelCellularId")
                .ToLookup(c => c.PanelGuid);
            foreach (var panel in panels)
            {
                // The join in the panel query means each PanelTypeId read here has a row in the
                // dictionary.
                panel.PanelType = panelTypes[panel.PanelTypeId];
                // A panel with no cellular record gets an empty list, not null; otherwise its
                // records keep the PanelCellularId order.
                panel.PanelConnectionDataList = cellular[panel.Guid].ToList();
            }
            // PanelRow derives from PanelSummary, so the cast hands back the rows themselves.
            return panels.Cast<PanelSummary>().ToList();
        }

        /// <summary>
        /// One parameter per value: "@p0, @p1, ...", with the names and values added to parameters.
        /// </summary>
        private static string InList(IEnumerable<int> values, List<object> parameters)
        {
            // Example: values [32, 33] return "@p0, @p1" and add "@p0", 32, "@p1", 33 to
            // parameters; numbering restarts at @p0 on each call.
            var names = new List<string>();
            foreach (var value in values)
            {
                var name = "@p" + names.Count;
                names.Add(name);
                parameters.Add(name);
                parameters.Add(value);
            }
            // With no values the list is NULL, and IN (NULL) matches no row, so the query returns
            // nothing.
            return names.Count == 0 ? "NULL" : string.Join(", ", names);
        }

        private SqliteConnection Open()
        {
            // The caller owns the open connection and disposes it.
            var connection = new SqliteConnection(_connectionString);
            connection.Open();
            return connection;
        }

        private static SqliteCommand Command(SqliteConnection connection, string sql, object[] parameters)
        {
            var command = connection.CreateCommand();
            command.CommandText = sql;
            // parameters must alternate name and value and so hold an even count; a name without a
            // value makes i + 1 run past the end.
            for (var i = 0; i < parameters.Length; i += 2)
            {
                // null is sent as DBNull.Value, which the provider binds as SQL NULL.
                command.Parameters.AddWithValue((string)parameters[i], parameters[i + 1] ?? DBNull.Value);
            }
            return command;
        }

        private static void Execute(SqliteConnection connection, string sql, params object[] parameters)
        {
            using (var command = Command(connection, sql, parameters))
            {
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Runs the query with its (name, value) parameter pairs and maps each row by column name.
        /// </summary>
        private List<T> Query<T>(string sql, params object[] parameters) where T : new()
        {
            var result = new List<T>();
            using (var connection = Open())
            using (var command = Command(connection, sql, parameters))
            using (var reader = command.ExecuteReader())
            {
                // Rows are mapped while the reader is open; the connection is closed once the list
                // is complete.
                while (reader.Read())
                {
                    result.Add(Map<T>(reader));
                }
            }
            return result;
        }

        private static T Map<T>(IDataRecord record) where T : new()
        {
            var item = new T();
            for (var i = 0; i < record.FieldCount; i++)
            {
                // The match is by exact, case-sensitive name, as "AS Value" does for Count;
                // columns without a property and NULL values are skipped, leaving the property at
                // its default.
                var property = typeof(T).GetProperty(record.GetName(i));
                if (property == null || record.IsDBNull(i))
                {
                    continue;
                }
                // A Nullable<T> property takes the value converted to T.
                var type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                var value = record.GetValue(i);
                // Enums are built from the stored integer and byte[] blobs are kept as they are;
                // anything else goes through Convert.ChangeType, turning SQLite's long 1 into an
                // int 1 or a bool true.
                if (type.IsEnum)
                {
                    value = Enum.ToObject(type, value);
                }
                else if (type != typeof(byte[]))
                {
                    value = Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
                }
                // Through the declaring type, so that a private setter of a base class is reached.
                property.DeclaringType.GetProperty(property.Name).SetValue(item, value, null);
            }
            return item;
        }

        /// <summary>
        /// A panel row with the panel type id it joins on.
        /// </summary>
        private class PanelRow : PanelSummary
        {
            /// <summary>
            /// Lets Map fill the join key that GetPanels uses to attach the panel type.
            /// </summary>
            public int PanelTypeId { get; set; }
        }

        private class Count
        {
            public long Value { get; set; }
        }

        private class VersionRow
        {
            public string Version { get; set; }
        }
    }
}
