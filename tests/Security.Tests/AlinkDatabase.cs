/*
 * Builds a throwaway pair of SQLite files for A-Link tests in a temporary folder of its own. Each
 * file is created from a schema script found next to the test binaries, followed by seed rows, and
 * the whole folder is deleted on Dispose. Tests change rows later through Execute, which opens the
 * same file paths.
 */
using System;
using System.IO;
using Microsoft.Data.Sqlite;

namespace Security.Tests
{
    /// <summary>
    /// A folder with ClientData.mdb and System.mdb made from the stand-in's table definitions.
    /// Customers: 1 "Bakery" (type 28), 2 "Florist" (type 36, whose parameters are described by
    /// its base type 28), 3 "Closed" (flagged), 4 "Garage" (type 30, passcode past the parameter
    /// map), 5 "Other" (a type A-Link certificates do not serve).
    /// </summary>
    public sealed class AlinkDatabase : IDisposable
    {
        /// <summary>
        /// A new GUID per instance keeps separate test instances from sharing files.
        /// </summary>
        public readonly string Folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public string ConnectionString
        {
            // Points at the folder rather than a file and carries a password that the driver tests
            // expect to see masked in trace output.
            get { return "Data Source=" + Folder + ";Password=secret"; }
        }

        public AlinkDatabase()
        {
            Directory.CreateDirectory(Folder);
            // The third value of the type-36 row is 28, its base type, and ParaDescription has
            // rows only for types 28 and 30, so type 36 must borrow its description.
            Execute("System.mdb", File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "System.sql")) + @"
                INSERT INTO tabPanelType VALUES (28, 'AMAX 2100', 0, 10, 2), (36, 'AMAX 3000 BE', 28, 10, 2),
                    (30, 'AMAX 4000', 0, 10, 12), (99, 'Other', 0, 10, 2);
                INSERT INTO ParaDescription VALUES (28, 2, 0, 4, 'PASSCODE', 3, ''), (30, 12, 0, 4, 'PASSCODE', 3, '');");
            // tabPanelMisc holds customer 4's value for parameter 12, and dicAuthorityList has
            // rows only for user ids 2 and 3.
            Execute("ClientData.mdb", File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "ClientData.sql")) + @"
                INSERT INTO tabCustomer (iCustomerID, cCustomerName, cCustomerNo, cCustomerContact, cCustomerAddress, cCustomerSuburb,
                    cCustomerPCode, cReserve1, cRemoteAddress, iRemotePort, iPanelType, cParameters, lFlag)
                VALUES (1, 'Bakery', 'A1', 'Ann', '1 High St', 'Leeds', 'LS1', '1.2', '127.0.0.1', 7700, 28, 'xx1234yyyy', NULL),
                       (2, 'Florist', 'A2', '', '', '', '', '', '127.0.0.1', 7701, 36, 'ab5678cdef', NULL),
                       (3, 'Closed', 'A3', '', '', '', '', '', '127.0.0.1', 7702, 28, 'xx1111yyyy', 1),
                       (4, 'Garage', 'A4', '', '', '', '', '', '127.0.0.1', 7703, 30, 'zzzzzzzzzz', NULL),
                       (5, 'Other', 'A5', '', '', '', '', '', '127.0.0.1', 7704, 99, 'xx2222yyyy', NULL);
                INSERT INTO tabPanelMisc VALUES (4, 12, '4321');
                INSERT INTO dicUser VALUES ('ADMIN', 'adminpw', 1), ('alice', 'pw1', 2), ('bob', 'pw2', 3);
                INSERT INTO dicAuthorityList VALUES (2, 46), (3, 12);");
        }

        public void Execute(string file, string sql)
        {
            // Pooling=False makes disposing the connection release the file, so Dispose can delete
            // the folder; each call opens its own connection.
            using (var connection = new SqliteConnection("Data Source=" + Path.Combine(Folder, file) + ";Pooling=False"))
            {
                connection.Open();
                var command = connection.CreateCommand();
                command.CommandText = sql;
                // One ExecuteNonQuery runs the whole script, however many statements it holds.
                command.ExecuteNonQuery();
            }
        }

        public void Dispose()
        {
            // The recursive delete removes both database files along with the folder.
            Directory.Delete(Folder, true);
        }
    }
}
