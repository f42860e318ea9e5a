/*
 * Builds a throwaway SQLite database for the driver tests: a fresh file under the temp folder, the
 * shipped schema, then a fixed set of panels, products, operators and settings. The constructor
 * runs both scripts through Execute, which opens a new connection for each call. The single
 * configuration image from Image is bound once and stored on all three panels. Dispose removes the
 * file, so each instance owns its own database.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Data.Sqlite;

namespace Security.Tests
{
    /// <summary>
    /// An RPS database file made from the shipped schema, with three panels: P1 "Shop" (B5512,
    /// cellular and cloud, configuration image of format 7), P2 "Office" (a product RPS does not
    /// serve) and P3 "Warehouse" (B8512, no address, no cloud id).
    /// </summary>
    public sealed class RpsDatabase : IDisposable
    {
        /// <summary>
        /// A new GUID per instance keeps tests that run side by side from sharing a file.
        /// </summary>
        public readonly string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid() + ".db");

        public string ConnectionString
        {
            // With pooling off, closing a connection releases the file instead of keeping it open
            // in a pool, which lets File.Delete in Dispose remove it.
            get { return "Data Source=" + Path + ";Pooling=False"; }
        }

        public RpsDatabase()
        {
            // The schema script is read from the output folder, so it must be copied there beside
            // the test assembly; opening the first connection creates the empty file.
            Execute(File.ReadAllText(System.IO.Path.Combine(AppContext.BaseDirectory, "rps-schema.sql")));
            // The INSERTs without column lists rely on the schema's column order. TempPassCode
            // holds "address,port,timeout" for P1 and P2 and is empty for P3.
            Execute(@"
                INSERT INTO PanelTypes VALUES (1, 8, 'B5512 US1B', ''), (2, 13, 'Solution 2000', ''), (3, 10, 'B8512 US1A', '');
                INSERT INTO Products VALUES (8, 'B5512', 1, 1), (10, 'B8512', 0, 0), (13, 'Solution 2000', 0, 0);
                INSERT INTO Panels (Guid, Name, PanelTypeId, AccountNumber, Description, Address, City, State, ZipCode, Contact,
                    RomRevision, ConnectionType, DataLockId, TempPassCode, UnattendedStatus, CloudId, CloudToken, PifStructureVersion, PifData)
                VALUES ('P1', 'Shop', 1, '1001', 'Front shop', '1 Main St', 'Springfield', 'IL', '62701', 'Ann', '3.10', 1, 5,
                        '127.0.0.1,7700,30', 1, 'cloud-1', 'token-1', 7, @image),
                       ('P2', 'Office', 2, '1002', '', '', '', '', '', '', '', 1, 0, '127.0.0.1,7700,30', 0, NULL, NULL, 7, @image),
                       ('P3', 'Warehouse', 3, '1003', '', '', '', '', '', '', '', 1, 0, '', 0, NULL, NULL, 7, @image);
                INSERT INTO ProxyConnectionData VALUES (1, 'P1', '127.0.0.2', 7701);
                INSERT INTO Operators VALUES ('installer', 'secret', 5), ('clerk', 'pw', 1);
                INSERT INTO SecurityLevelSettings VALUES (1, 3);
                INSERT INTO WebServices VALUES ('https://cloud.invalid/override');
                INSERT INTO Version VALUES ('3.9.0');", Image());
        }

        /// <summary>
        /// A format 7 image: passcodes RPS1, AUTO2, APP3; user 1 "Alice" (1234, remote access
        /// enabled) and user 3 "Bob" (56789), the others unused; area 1, door 1 and output 2 named.
        /// </summary>
        private static byte[] Image()
        {
            var image = new byte[127000];
            PifDriverTests.Put(image, 3015, "RPS1");
            PifDriverTests.Put(image, 3039, "AUTO2");
            PifDriverTests.Put(image, 3063, "APP3");
            // Fills the first three bytes of each of the 251 records, spaced 44 bytes apart, with
            // 0xFF, the state the summary calls unused.
            for (var i = 0; i < 251; i++)
            {
                new byte[] { 0xFF, 0xFF, 0xFF }.CopyTo(image, 25872 + i * 44);
            }
            // Overwrites record index 1 (offset 25916); byte 37 of that record is then set to 1,
            // the flag the summary calls remote access enabled.
            new byte[] { 0x12, 0x34, 0xFF }.CopyTo(image, 25872 + 44);
            image[25872 + 44 + 37] = 1;
            // Record index 3 is filled the same way but keeps its byte 37 at zero.
            new byte[] { 0x56, 0x78, 0x9F }.CopyTo(image, 25872 + 3 * 44);
            PifDriverTests.Put(image, 37340 + 32, "Alice");
            PifDriverTests.Put(image, 37340 + 3 * 32, "Bob");
            PifDriverTests.Put(image, 86, "Lobby");
            PifDriverTests.Put(image, 126160, "Front");
            PifDriverTests.Put(image, 71656 + 64, "Siren");
            return image;
        }

        /// <summary>
        /// Microsoft.Data.Sqlite runs every statement in the text on one ExecuteNonQuery, so the
        /// seed script can be passed in one call.
        /// </summary>
        public void Execute(string sql, byte[] image = null)
        {
            using (var connection = new SqliteConnection(ConnectionString))
            {
                connection.Open();
                var command = connection.CreateCommand();
                command.CommandText = sql;
                // The @image parameter is added only when bytes are given, so scripts that don't
                // use it, such as the schema, run without it.
                if (image != null) command.Parameters.AddWithValue("@image", image);
                command.ExecuteNonQuery();
            }
        }

        public void Dispose()
        {
            // File.Delete does not throw if the file is already gone.
            File.Delete(Path);
        }
    }
}
